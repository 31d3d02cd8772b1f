/*
 * Builds the About dialog's list as a one-column table. Setup empties the table, then calls small
 * helpers in a fixed sequence; each helper instantiates a prefab, fills it with one header, text
 * line or link, and inserts it as the next row. A shared counter supplies each row index, so the
 * order of the calls is the order of the rows. Many strings pass through the localization lookup,
 * and empty text lines act as spacers. Setup ends by selecting up to the last row, and CloseAction
 * hands off to the base dialog's Close.
 */
using UnityEngine;
using System;

public class DialogAbout : UIDialog
{
    /// <summary>
    /// Setup clears this table and adds its single column, so every insert targets column 0.
    /// </summary>
    public UIXTable aboutCompleteInfo;
    public GameObject aboutHeaderItemPrefab;
    public GameObject aboutBodyItemPrefab;
    public GameObject aboutLinkItemPrefab;
    public GameObject aboutMLBPALogoItemPrefab;
    /// <summary>
    /// Index of the next row in column 0; each helper uses it and then increments it.
    /// </summary>
    int itemCount;

    /// <summary>
    /// Calling this again rebuilds the list from scratch, because the table is cleared and the
    /// counter reset to 0 before any row is added.
    /// </summary>
    public void Setup()
    {
        aboutCompleteInfo.Clear();
        aboutCompleteInfo.AddColumn();
        itemCount = 0;

		string copy = "©";
		string unityCopyRight = string.Format("Created with Unity 4.6. Portions of this program {0} 2005-2015 Unity Technologies.", copy);
		string zenmetorCopyRight = string.Format("{0} 2015 Zenmetor Mobile Inc. All Rights Reserved.", copy);



		// The instance number is appended only when above 1: endpoint "E" with instance 3 gives
		// "Environment: E3", while instance 1 adds nothing.
		AddAboutBody ("Environment: " + AppManager.Instance.TelbetoStatus.Endpoint + (AppManager.Instance.TelbetoStatus.InstanceNumber > 1 ? AppManager.Instance.TelbetoStatus.InstanceNumber.ToString() : string.Empty));
		AddAboutBody ("Android tier is: " + AndroidQualitySettings.Quality);

		//BuildInfo
		AddAboutBody("Build tag: " + AJavaTools.Properties.GetBuildTag());
		// The pattern "v{0}" is looked up first and then filled with the version number, so a
		// translation must keep the {0} placeholder.
		AddAboutBody( String.Format(Zenmetor.Localization.Strings.GetString("v{0}"), Config.VersionNumber) );
		AddAboutBody( String.Format("Assets Version: {0}", AppManager.Instance.AssetBundlesTag) );

        // This header is inserted after the build lines above it, because rows take their position
        // from call order.
        AddAboutHeader("Build Info", false);
        // Blank body rows only add vertical space.
        AddAboutBody(string.Empty);
        AddAboutBody(string.Empty);
        AddAboutLink(Zenmetor.Localization.Strings.GetString("http://www.studio.example/attributions/#tapsportsbaseball2015"));

		//Licenses
        AddAboutHeader(Zenmetor.Localization.Strings.GetString("Licenses"), true );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Getty Images" ) );

		//Photographers
        AddAboutHeader(Zenmetor.Localization.Strings.GetString("Photo Credit"), false);
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Marta Quill" ) );
        AddAboutBody(Zenmetor.Localization.Strings.GetString( "Owen Brackett" ) );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Dara Fenwick" ) );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Nina Holloway" ) );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "R. Petra Linden" ) );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Toby Marsh" ) );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Ferris Dale" ) );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Abel Crane" ) );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Hugo Wrenfield" ) );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Celia Ostrander" ) );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Paul Kettering" ) );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Dean Ashgrove" ) );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Felix Harrow" ) );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Miles Corbett" ) );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Rory Blythe" ) );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Simon Pell" ) );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Gavin Tarrow" ) );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Neil Ambrose" ) );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Lars Whitcombe" ) );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Victor Salcedo" ) );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Wade Pemberton" ) );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Glen Foxley" ) );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Quinn Harlow" ) );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Ivo Marchetti" ) );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Lorenzo Vale" ) );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Reed Halsey" ) );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Boyd Carrick" ) );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Emil Stroud" ) );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Kian Rostami" ) );

		//Special Thanks
        AddAboutHeader(Zenmetor.Localization.Strings.GetString("Special Thanks"), false);
		// These names reach their rows with no localization lookup, unlike the lists around them.
		AddAboutBody( "Colin Varga" );
		AddAboutBody( "Ingrid Sorel" );
		AddAboutBody( "Priya Nandal" );
		AddAboutBody( "Grant Mosley" );
		AddAboutBody( "Levi Banner" );
		AddAboutBody( "Marco Ibarra" );
		AddAboutBody( "Kent Ferraro" );
		AddAboutBody( "Ramon Dizon" );
		AddAboutBody( "Yuri Koval" );
		AddAboutBody( "Edwin Tsang" );
		AddAboutBody( "Lucia Paredes" );
		AddAboutBody( "Tanner Vos" );
		AddAboutBody( "Helen Ward" );
		AddAboutBody( "Daniel Seo" );
		AddAboutBody( "Iris Dekker" );
		AddAboutBody( "Noel Prescott" );
		AddAboutBody( "Arjun Kolli" );

		//Android Engineers
        AddAboutHeader("Android Team", false);
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Paolo Ramos") );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Kurt Albrecht") );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Dmitri Volkov") );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Luc Beaumont") );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Ravi Menon") );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Ben Feldman") );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Tiago Moura") );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Hector Ybarra") );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Ian Dunmore") );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Jonas Kerrigan") );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Elliot Fong") );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Brian Ashby") );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Carl Weber") );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Nico Pappas") );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Remy Garnier") );
		AddAboutBody(Zenmetor.Localization.Strings.GetString( "Wei-Lun Ho") );

		//Development Team
        AddAboutHeader(Zenmetor.Localization.Strings.GetString("Tap Sports Baseball Team"), false);
        AddAboutHeader(Zenmetor.Localization.Strings.GetString("Credits"), true);
        AddAboutBody(Zenmetor.Localization.Strings.GetString("Powered by Upsight"));
		AddAboutBody(Zenmetor.Localization.Strings.GetString( unityCopyRight));

        AddAboutBody(string.Empty);

        // The logo row is inserted as the prefab stands, with no text set on it.
        AddAboutMLBPALogo();
        AddAboutBody(string.Empty);

        AddAboutBody(Zenmetor.Localization.Strings.GetString("MLBPA trademarks and copyrighted works, including the MLBPA logo, and other intellectual property rights are owned and/or held by MLBPA and may not be used without MLBPA’s written consent"));
        AddAboutBody(string.Empty);

        AddAboutBody(Zenmetor.Localization.Strings.GetString("OFFICIALLY LICENSED PRODUCT OF MAJOR LEAGUE BASEBALL PLAYERS ASSOCIATION"));
        AddAboutBody(string.Empty);

		AddAboutBody( Zenmetor.Localization.Strings.GetString("Tap Sports Baseball, ZENMETOR, the \"g-Man\" logo are the trademarks or registered trademarks of Zenmetor Mobile Inc. in the United States and/or other jurisdictions.") );
        AddAboutBody(string.Empty);

        AddAboutBody( Zenmetor.Localization.Strings.GetString(zenmetorCopyRight) );
        AddAboutBody(string.Empty);

        AddAboutBody(String.Format(Zenmetor.Localization.Strings.GetString("v{0}"), Config.VersionNumber));

        AddAboutHeader(Zenmetor.Localization.Strings.GetString("Tap Sports Baseball 2015"), true);


        // Passes 0 and the last row index of column 0, which is its row count minus one; by now
        // Setup has inserted many rows, so the index is not negative.
        aboutCompleteInfo.SetSelection(0, aboutCompleteInfo.GetRowCount(0) - 1, true);
    }

    /// <summary>
    /// If Instantiate yields null, no row is added and the counter stays put, so later rows close
    /// the gap. The prefab must carry an AboutHeaderItem, because the component is used without a
    /// null check. The instance ID is passed as the row's key.
    /// </summary>
    void AddAboutHeader(string text, bool bStandard = true)
    {
        GameObject newAboutHeaderItem = (GameObject)Instantiate(aboutHeaderItemPrefab);
        if (newAboutHeaderItem != null)
        {
            AboutHeaderItem newItem = newAboutHeaderItem.GetComponent<AboutHeaderItem>();
            newItem.Set(text, bStandard);
            aboutCompleteInfo.InsertItem(newAboutHeaderItem, 0, itemCount, newAboutHeaderItem.GetInstanceID());
            itemCount++;
        }
    }

    /// <summary>
    /// Same pattern as AddAboutHeader, with the prefab required to carry an AboutBodyItem; empty
    /// text gives a spacer row.
    /// </summary>
    void AddAboutBody(string text)
    {
        GameObject newAboutBodyItem = (GameObject)Instantiate(aboutBodyItemPrefab);
        if (newAboutBodyItem != null)
        {
            AboutBodyItem newItem = newAboutBodyItem.GetComponent<AboutBodyItem>();
            newItem.Set(text);
            aboutCompleteInfo.InsertItem(newAboutBodyItem, 0, itemCount, newAboutBodyItem.GetInstanceID());
            itemCount++;
        }
    }

    /// <summary>
    /// Same pattern again, with an AboutLinkItem receiving the text; Setup passes it a localized
    /// address string.
    /// </summary>
    void AddAboutLink(string text)
    {
        GameObject newAboutLinkItem = (GameObject)Instantiate(aboutLinkItemPrefab);
        if (newAboutLinkItem != null)
        {
            AboutLinkItem newItem = newAboutLinkItem.GetComponent<AboutLinkItem>();
            newItem.Set(text);
            aboutCompleteInfo.InsertItem(newAboutLinkItem, 0, itemCount, newAboutLinkItem.GetInstanceID());
            itemCount++;
        }
    }
    /// <summary>
    /// Inserts the prefab without touching any component, so the prefab must already hold
    /// everything it shows.
    /// </summary>
    void AddAboutMLBPALogo()
    {
        GameObject newAboutMLBPALogoItem = (GameObject)Instantiate(aboutMLBPALogoItemPrefab);
        if (newAboutMLBPALogoItem != null)
        {
            aboutCompleteInfo.InsertItem(newAboutMLBPALogoItem, 0, itemCount, newAboutMLBPALogoItem.GetInstanceID());
            itemCount++;
        }
    }
    
    /// <summary>
    /// Delegates to the base dialog's Close; the table is left as is until the next Setup clears
    /// it.
    /// </summary>
    public void CloseAction()
    {
        Close();
    }

}
