using System;
using System.Xml.Serialization;
using Zenmetor.Localization;

/// <summary>
/// One content of a specialty pack: Quantity of Type, where Type is "HardCurrency",
/// "SoftCurrency", a consumable ("BonusGame", "EnergyBar", "IceWrap", "FranchisePlayerCoin",
/// "GreenRing", "BlueRing", "PurpleRing"), "DraftPick" or "MysteryBox" (both with their ID).
/// </summary>
[Serializable]
[XmlType("SpecialtyPackItem")]
public class SpecialtyPackItem
{
    [XmlAttribute("Type")]
    public string Type { get; set; }

    [XmlAttribute("ID")]
    public string ID { get; set; }

    [XmlAttribute("Quantity")]
    public int Quantity { get; set; }

    public bool IsHardCurrency() { return Type == "HardCurrency"; }
    public bool IsSoftCurrency() { return Type == "SoftCurrency"; }
    public bool IsCurrency() { return IsHardCurrency() || IsSoftCurrency(); }

    public bool IsBonusGame() { return Type == "BonusGame"; }
    public bool IsEnergyBar() { return Type == "EnergyBar"; }
    public bool IsIceWrap() { return Type == "IceWrap"; }
    public bool IsFranchisePlayerCoin() { return Type == "FranchisePlayerCoin"; }

    /// <summary>
    /// Consumables, rings included (the specialty pack award adds them to the consumables owned).
    /// </summary>
    public bool IsConsumableItem()
    {
        return IsBonusGame() || IsEnergyBar() || IsIceWrap() || IsFranchisePlayerCoin()
            || Type == "GreenRing" || Type == "BlueRing" || Type == "PurpleRing";
    }

    public bool IsNumberOneDraftPick() { return IsDraftPick("NumberOneDraftPick"); }
    public bool IsFirstRoundDraftPick() { return IsDraftPick("FirstRoundDraftPick"); }
    public bool IsSecondRoundDraftPick() { return IsDraftPick("SecondRoundDraftPick"); }
    public bool IsLateRoundDraftPick() { return IsDraftPick("LateRoundDraftPick"); }
    public bool IsStartingPitcherPositionalDraftPick() { return IsDraftPick("StartingPitcherDraftPick"); }
    public bool IsReliefPitcherPositionalDraftPick() { return IsDraftPick("ReliefPitcherDraftPick"); }

    bool IsDraftPick(string draftPickID)
    {
        return Type == "DraftPick" && ID == draftPickID;
    }

    /// <summary>
    /// Display name of the content. Currencies carry their amount ("500 Gold", "2000 Cash"), since
    /// the quantity circle is hidden for them; others give the localized name of the consumable,
    /// draft pick or mystery box.
    /// </summary>
    public string GetNameFromQuantityTypeAndID()
    {
        if (IsHardCurrency())
        {
            return string.Format(Strings.GetString("{0} Gold"), Quantity);
        }
        if (IsSoftCurrency())
        {
            return string.Format(Strings.GetString("{0} Cash"), Quantity);
        }

        switch (Type)
        {
            case "BonusGame": return Strings.GetString("Bonus Game");
            case "EnergyBar": return Strings.GetString("Energy Bar");
            case "IceWrap": return Strings.GetString("Ice Wrap");
            case "FranchisePlayerCoin": return Strings.GetString("Franchise Player Coin");
            case "GreenRing": return Strings.GetString(Consumable.CONSUMABLE_CATEGORY_GREEN_RING);
            case "BlueRing": return Strings.GetString(Consumable.CONSUMABLE_CATEGORY_BLUE_RING);
            case "PurpleRing": return Strings.GetString(Consumable.CONSUMABLE_CATEGORY_PURPLE_RING);
            case "DraftPick":
            {
                DraftPick dp = AppManager.Instance.StorageManager.Configuration.GetDraftPick(ID);
                return Strings.GetString(dp != null ? dp.Name : ID);
            }
            case "MysteryBox":
            {
                MysteryBox mb = AppManager.Instance.StorageManager.Configuration.GetMysteryBox(ID);
                return Strings.GetString(mb != null ? mb.Name : ID);
            }
        }
        return Strings.GetString(Type);
    }
}
