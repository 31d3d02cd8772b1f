// Stands in for the maker's game analytics facade (GameAnalytics): every report is logged through
// the engine's Debug by one helper. Arguments that are the game's own types (games, packs, rewards,
// events) are taken as object, since this library cannot see the game's types.
using System.Linq;

public static class GameAnalytics
{
	static void Report(string eventName, params object[] values)
	{
		UnityEngine.Debug.Log("Analytics: " + eventName + "(" + string.Join(", ", values.Select(v => v == null ? "null" : v.ToString())) + ")");
	}

	public static void PlayerStartsGame(object matchType) { Report("PlayerStartsGame", matchType); }
	public static void ReportAchievementRewardCollectedCurrencyEarned(int amount, bool isHardCurrency, string category, string level) { Report("AchievementRewardCollectedCurrencyEarned", amount, isHardCurrency, category, level); }
	public static void ReportAddCurrencyButtonClicked() { Report("AddCurrencyButtonClicked"); }
	public static void ReportConsumableUsed(bool isConsumableCookie, bool isConsumableBaggie, bool isConsumableIceWrap, bool isConsumableSpikeous) { Report("ConsumableUsed", isConsumableCookie, isConsumableBaggie, isConsumableIceWrap, isConsumableSpikeous); }
	public static void ReportCurrencyPurchased(bool isHardCurrency, object priceInCents) { Report("CurrencyPurchased", isHardCurrency, priceInCents); }
	public static void ReportCurrencySpentOnAnItem(bool isHardCurrency, int amount, string item, string itemCategory) { Report("CurrencySpentOnAnItem", isHardCurrency, amount, item, itemCategory); }
	public static void ReportDailyChallengeRewardCollected(object reward, string challengeId) { Report("DailyChallengeRewardCollected", reward, challengeId); }
	public static void ReportDraftPickOpen(string draftPickName, object playerRating) { Report("DraftPickOpen", draftPickName, playerRating); }
	public static void ReportEndOfInningSoftCurrencyEarned(int amount) { Report("EndOfInningSoftCurrencyEarned", amount); }
	public static void ReportExpiredGame(object game) { Report("ExpiredGame", game); }
	public static void ReportFranchisePlayerAcquiredOrExtended(string playerId) { Report("FranchisePlayerAcquiredOrExtended", playerId); }
	public static void ReportGameCompleted(object game) { Report("GameCompleted", game); }
	public static void ReportGameLengthChosen(object game, bool isShortGame) { Report("GameLengthChosen", game, isShortGame); }
	public static void ReportHandicapChoice(object game) { Report("HandicapChoice", game); }
	public static void ReportIAPComplete(object pack, object product) { Report("IAPComplete", pack, product); }
	public static void ReportIAPPurchaseCancelled(object pack) { Report("IAPPurchaseCancelled", pack); }
	public static void ReportIAPPurchaseClicked(object pack) { Report("IAPPurchaseClicked", pack); }
	public static void ReportIAPTransactionFailed(object pack, int failCode) { Report("IAPTransactionFailed", pack, failCode); }
	public static void ReportLeaderboardRewardEarned(object rewards) { Report("LeaderboardRewardEarned", rewards); }
	public static void ReportLeagueRewardCollected(object reward) { Report("LeagueRewardCollected", reward); }
	public static void ReportLeagueWithdraw(object league) { Report("LeagueWithdraw", league); }
	public static void ReportLoginStreak(int day) { Report("LoginStreak", day); }
	public static void ReportLoginStreakRewardEarned(object rewardType, int quantity) { Report("LoginStreakRewardEarned", rewardType, quantity); }
	public static void ReportMatchMeButtonPressed() { Report("MatchMeButtonPressed"); }
	public static void ReportNewDailyChallengeAvailable(string challengeId) { Report("NewDailyChallengeAvailable", challengeId); }
	public static void ReportOpponentSlowTurn(object game) { Report("OpponentSlowTurn", game); }
	public static void ReportPersonalTieredSpenderEventStarted(object tieredSpenderEvent) { Report("PersonalTieredSpenderEventStarted", tieredSpenderEvent); }
	public static void ReportPlayResult(object hitResult) { Report("PlayResult", hitResult); }
	public static void ReportPrimeEventEnergyRefillPurchase(object primeEventData, int price) { Report("PrimeEventEnergyRefillPurchase", primeEventData, price); }
	public static void ReportPrimeEventRewardCollectedAtEndOfEvent(int rewardGroupIndex, object rewards) { Report("PrimeEventRewardCollectedAtEndOfEvent", rewardGroupIndex, rewards); }
	public static void ReportPrimeEventRewardCollectedForPointThreshold(int thresholdIndex, object rewards) { Report("PrimeEventRewardCollectedForPointThreshold", thresholdIndex, rewards); }
	public static void ReportProgressionBumpUp() { Report("ProgressionBumpUp"); }
	public static void ReportProgressionLevelUp() { Report("ProgressionLevelUp"); }
	public static void ReportResignedGame(object game) { Report("ResignedGame", game); }
	public static void ReportRewardEarned(object reward, int quantity) { Report("RewardEarned", reward, quantity); }
	public static void ReportRingsSpentOnAnItem(object ringType, int amount, string item, string itemCategory) { Report("RingsSpentOnAnItem", ringType, amount, item, itemCategory); }
	public static void ReportSpecialtyPackClicked(object pack) { Report("SpecialtyPackClicked", pack); }
	public static void ReportSpecialtyPackIAPComplete(object pack, object product) { Report("SpecialtyPackIAPComplete", pack, product); }
	public static void ReportSpecialtyPackIAPPurchaseCancelled(object pack) { Report("SpecialtyPackIAPPurchaseCancelled", pack); }
	public static void ReportSpecialtyPackIAPTransactionFailed(object pack, int failCode) { Report("SpecialtyPackIAPTransactionFailed", pack, failCode); }
	public static void ReportSpecialtyPackPurchased(object pack) { Report("SpecialtyPackPurchased", pack); }
	public static void ReportStartNewGameButtonPressed() { Report("StartNewGameButtonPressed"); }
	public static void ReportTieredSpenderThresholdEarned(object tieredSpenderEvent, int tier) { Report("TieredSpenderThresholdEarned", tieredSpenderEvent, tier); }
	public static void ReportTournamentGameRestartPuchased(string tournamentId, bool isHardCurrency, int cost, string item, int divisionRank) { Report("TournamentGameRestartPurchased", tournamentId, isHardCurrency, cost, item, divisionRank); }
	public static void ReportTournamentRewardAchieved(object rewards) { Report("TournamentRewardAchieved", rewards); }
	public static void ReportTutorialCompleted() { Report("TutorialCompleted"); }
	public static void ReportTutorialStarted() { Report("TutorialStarted"); }
	public static void ReportTutorialStepCompleted(string stepName, int stepNumber) { Report("TutorialStepCompleted", stepName, stepNumber); }
	public static void ReportUserFinishingATurn(object game) { Report("UserFinishingATurn", game); }
	public static void ReportUserLostAPrimeEventGame(object primeEventData, int divisionRank) { Report("UserLostAPrimeEventGame", primeEventData, divisionRank); }
	public static void ReportUserStartingATurn(object gameMetaData, bool quickBonusGameLength, bool shortGameLength) { Report("UserStartingATurn", gameMetaData, quickBonusGameLength, shortGameLength); }
	public static void ReportUserWonAPrimeEventGame(object primeEventData, int divisionRank) { Report("UserWonAPrimeEventGame", primeEventData, divisionRank); }
	public static void ReportUsersEarlyDraftPick(int counter, string draftPickName, string playerId, object playerRating, string playerName) { Report("UsersEarlyDraftPick", counter, draftPickName, playerId, playerRating, playerName); }
	public static void ReportUsersEarlyHardCurrencyDraftPick(int counter, string draftPickName, string playerId, object playerRating, string playerName) { Report("UsersEarlyHardCurrencyDraftPick", counter, draftPickName, playerId, playerRating, playerName); }
	public static void ReportUsersPrimeEventComplete(int rank, int divisionRank) { Report("UsersPrimeEventComplete", rank, divisionRank); }
	public static void ReportUsersPrimeEventWinStreakExpired(object primeEventData, int divisionRank) { Report("UsersPrimeEventWinStreakExpired", primeEventData, divisionRank); }
	public static void ReportVideoAdEvent(int videoAdEvent) { Report("VideoAdEvent", videoAdEvent); }
	public static void ReportVideoAdRewardEarned(bool isHardCurrency, int amount) { Report("VideoAdRewardEarned", isHardCurrency, amount); }
	public static void ReportWelcomeCodeRequested(string code) { Report("WelcomeCodeRequested", code); }
}
