/// <summary>
/// Shows new player animation for multi draft
/// </summary>
public class DialogMultiDraft5Acquired : UIDialog
{
	public UILabel TitleLabel;

	public PlayerItem[] PlayerItems;
	public TweenPosition[] PlayerTweens;

	public UILabel CurrentPlayerLabel; //i.e. "Player 2 of 5"

	private PlayerData _playerData;	//player to present

	private MultiDraft _md;
	private int _currentPlayer;
	private int _maxPlayers = 1;

	/// <summary>
	/// Ascending by rating, so the lowest-rated player is revealed first and the best last.
	/// </summary>
	public static int SortByStartRating(PlayerData a, PlayerData b)
	{
		return a.OverallRating.CompareTo(b.OverallRating);
	}

	public void Set(MultiDraft md)
	{
		_md = md;
		if (TitleLabel != null)
		{
			TitleLabel.text = Zenmetor.Localization.Strings.GetString("YOUR NEW PLAYER");
		}
		
		// The dialog assumes at least one bought player and no more than PlayerItems and
		// PlayerTweens hold.
		_maxPlayers = _md.BoughtPlayers.Count;
		_md.BoughtPlayers.Sort(SortByStartRating);
		
		for (int i=0; i < PlayerTweens.Length; ++i)
		{
			// Make sure to only enable tweens for players we got
			if (i <= _maxPlayers - 1)
			{
				// Tweens past the player count are destroyed so they never fire
				// OnPlayerTweenFinished.
				PlayerTweens[i].enabled = true;
			}
			// If a tween is discarded, Destroy it
			else
			{
				DestroyImmediate(PlayerTweens[i], false);
			}
		}
		
		AdvanceToNextPlayer();
	}
	
	private void AdvanceToNextPlayer()
	{
		// _currentPlayer is 1-based for the label; SetPlayerItem subtracts one for the index.
		++_currentPlayer;
		SetCurrentPlayerLabel();
		SetPlayerItem();
	}
	
	private void SetCurrentPlayerLabel()
	{
		if (CurrentPlayerLabel != null)
		{
			CurrentPlayerLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("{0} of {1}"), _currentPlayer, _maxPlayers);
		}
	}
	
	private void SetPlayerItem()
	{
		int  playerIndex = _currentPlayer - 1;
		PlayerItems[playerIndex].Set(_md.BoughtPlayers[playerIndex].ID);
	}
	
	private void OnPlayerTweenFinished()
	{
		if (_currentPlayer >= _maxPlayers)
		{
			Finish();
		}
		else
		{
			AdvanceToNextPlayer();
		}
	}
	
	public void SkipAction()
	{
		// Destroying all tweens stops pending finish callbacks from advancing or calling Finish
		// again after skipping.
		TweenPosition tween = null;
		
		// When skipping we destroy any remaining tweens so we don't get stuck
		for (int i=0; i < PlayerTweens.Length; ++i)
		{
			tween = PlayerTweens[i];
			if (tween != null)
			{
				DestroyImmediate(tween, false);
			}
		}
		
		Finish ();
	}

	private void Finish()
	{
		ShellManager.Instance.ShowDialogMultiDraftSummary(_md);
		AppManager.Instance.GameSoundManager.PlayUISlide();
		CloseImmediate();
	}
}
