/*
 * Lists the user's owned uniforms as columns of a horizontal table and lets the user browse and
 * equip one. Init and Refresh rebuild the table from the owned IDs. OnEnter subscribes
 * OnSelectionChanged to the table's selection event (OnExit removes it) and runs it once. That
 * handler caches the selected Uniform in _uniform and toggles the owned, active and get-more
 * panels. OnUniformClick equips and saves the cached uniform, so a selection must have been
 * processed first.
 */
using UnityEngine;

public class TeamStatusMenu : ShellMenu
{
    #region Inspector
    public UIXTable table;

    public GameObject ownedRoot;

    public GameObject activeRoot;

    public GameObject getMoreRoot;

    public GameObject uniformPrefab;

    public GameObject NetworkIndicator;

    public UILabel uniformTypeLabel;

    #endregion

    #region Private fields

    /// <summary>
    /// Uniform of the current selection: set by OnSelectionChanged and equipped by OnUniformClick.
    /// It stays null until an owned uniform found in the configuration is selected.
    /// </summary>
    private Uniform _uniform;

    #endregion

    #region ShellMenu methods

    public override void Init()
    {
        base.Init();

        Refresh();
    }

    public override void OnEnter()
    {
        base.OnEnter();

        // The handler is added on enter and removed on exit, so a hidden menu does not react and
        // repeated entries do not stack handlers.
        table.SelectionChangeEvent += OnSelectionChanged;

        NetworkIndicator.SetActive(false);

        // Running the handler once makes the panels match the table's existing selection without
        // waiting for a change.
        OnSelectionChanged();
    }

    public override void OnExit()
    {
        base.OnExit();

        table.SelectionChangeEvent -= OnSelectionChanged;
    }

    public override void Refresh()
    {
        base.Refresh();

        // Clearing first prevents duplicate columns, since every owned ID adds a new one.
        table.Clear();

        foreach (string item in AppManager.Instance.StorageManager.UserData.UniformsOwned.Items)
        {
            Uniform uniform = AppManager.Instance.StorageManager.Configuration.Uniforms.GetByID(item);

            AddUniformItem(uniform);
        }
    }

    /// <summary>
    /// Each uniform gets its own column, keyed by its ID, which OnSelectionChanged reads back
    /// through GetSelectedItemId. The owned flag is true for every item Refresh adds, because
    /// Refresh only passes owned IDs.
    /// </summary>
    private void AddUniformItem(Uniform uniform)
    {
        GameObject itemObject = (GameObject) Instantiate(uniformPrefab);

        if (itemObject != null)
        {
            int column = table.AddColumn();

            table.AddItem(itemObject, column, uniform.ID);

            UniformItem uniformItem = itemObject.GetComponent<UniformItem>();

            var owned = AppManager.Instance.StorageManager.UserData.UniformsOwned.Items.Contains(uniform.ID);

            uniformItem.Set(uniform, owned);
        }
    }

    #endregion

    #region Event methods

    public void OnUniformClick()
    {
        // The sound plays only when the cached uniform differs from the equipped one; the
        // assignment and save run either way.
        if (AppManager.Instance.StorageManager.UserData.ActiveUniform != _uniform)
        {
            AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero);
        }

        AppManager.Instance.StorageManager.UserData.ActiveUniform = _uniform;

        AppManager.Instance.StorageManager.SaveActiveUniform();

        // Rerunning the selection logic switches the panels from owned to active for the newly
        // equipped uniform.
        OnSelectionChanged();
    }

    public void OnGetMoreClick()
    {
        parent.StoreUniformsPressed();
    }

    /// <summary>
    /// Left stops at column 0 and right stops at the last column, so browsing does not wrap; the
    /// sound plays only on an actual move.
    /// </summary>
    public void OnLeftClick()
    {
        int selectedColumn = table.GetSelectedColumn();

        if (selectedColumn > 0)
        {
            AppManager.Instance.GameSoundManager.PlayPitchThrown(Vector3.zero);
            table.SetSelection(selectedColumn - 1);
        }
    }

    public void OnRightClick()
    {
        int selectedColumn = table.GetSelectedColumn();

        if (selectedColumn < table.GetColumnsCount() - 1)
        {
            AppManager.Instance.GameSoundManager.PlayPitchThrown(Vector3.zero);
            table.SetSelection(selectedColumn + 1);
        }
    }

    public void OnSelectionChanged()
    {
        string uniformId = table.GetSelectedItemId() as string;


        // An unowned or missing ID returns early and leaves _uniform and the panels unchanged.
        if (!AppManager.Instance.StorageManager.UserData.UniformsOwned.Items.Contains(uniformId))
        {
            Debug.LogError("StoreUniformsMenu: uniform ID " + uniformId + " not found in configuration!");
            return;
        }

        Uniform uniform = AppManager.Instance.StorageManager.Configuration.Uniforms.GetByID(uniformId);

        if(uniform != null) 
        {
            _uniform = uniform;

            if(uniformTypeLabel != null)
            {
                uniformTypeLabel.text = Zenmetor.Localization.Strings.GetString(uniform.Type);
            }
        }

        // With one owned uniform or none, the get-more panel replaces the owned and active ones.
        // For example, a user with exactly one uniform sees the store shortcut even though that
        // uniform is equipped.
        bool hasMoreThanOneUniform = AppManager.Instance.StorageManager.UserData.UniformsOwned.Items.Count > 1;

        if (hasMoreThanOneUniform)
        {
            if (uniform != null)
            {
                if (uniformTypeLabel != null)
                {
                    uniformTypeLabel.text = Zenmetor.Localization.Strings.GetString(uniform.Type);
                }

                // The match is by ID: the equipped uniform shows activeRoot, and any other owned
                // uniform shows ownedRoot.
                bool isActive = AppManager.Instance.StorageManager.UserData.ActiveUniformID.Equals(uniformId);

                if (isActive)
                {
                    //active root
                    if (ownedRoot != null)
                    {
                        ownedRoot.SetActive(false);
                    }

                    if (getMoreRoot != null)
                    {
                        getMoreRoot.SetActive(false);
                    }

                    if (activeRoot != null)
                    {
                        activeRoot.SetActive(true);
                    }
                }
                else
                {
                    if (ownedRoot != null)
                    {
                        ownedRoot.SetActive(true);
                    }

                    if (getMoreRoot != null)
                    {
                        getMoreRoot.SetActive(false);
                    }

                    if (activeRoot != null)
                    {
                        activeRoot.SetActive(false);
                    }
                }
            }
            
        }
        else
        {
            //get root

            if (ownedRoot != null)
            {
                ownedRoot.SetActive(false);
            }

            if (getMoreRoot != null)
            {
                getMoreRoot.SetActive(true);
            }

            if (activeRoot != null)
            {
                activeRoot.SetActive(false);
            }
        }
    }

    #endregion
}
