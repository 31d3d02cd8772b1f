/*
 * Loads each game sound effect by name from the SoundManager singleton. Each effect is kept both
 * in a typed field and in a lookup keyed by SoundEffectReference, and play methods are exposed for
 * bat, ball, announcer, umpire, rally, stinger and UI sounds. Init must run first: it reads the
 * quality setting that decides which optional groups load, fills the lookups, then pairs each
 * loaded effect with an AudioSource found under a named pool GameObject so StopSoundEffect can
 * halt it. Many play methods queue an entry with a random delay instead of playing at once. Update
 * counts those entries down each frame and also ramps the background crowd volume toward a target
 * set by SetBackgroundCrowdVolumeGradual.
 */
using UnityEngine;
using Zenmetor.SoundManager;
using Type = System.Type;

using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

/// <summary>
/// A plain class rather than a MonoBehaviour, so Unity does not call Update on it by itself;
/// whatever owns the instance has to call Update every frame or delayed sounds and crowd volume
/// ramps never advance.
/// </summary>
public class GameSoundManager {

	/// <summary>
	/// Names every effect the manager can address through GetSoundEffect, PlaySoundEffect and
	/// StopSoundEffect. Count is the last member, so its value equals the number of members before
	/// it. A member only resolves to a sound if LoadAudio adds it to effectReferenceDict. newaudio
	/// and Count are never added, so lookups for them return null, and adding a member without a
	/// matching load block makes PlaySoundEffect do nothing for it.
	/// </summary>
	public enum SoundEffectReference {
    
      batSwingEffect,
      ballHitGreatEffect,
      ballHitDecentEffect,
      ballHitPoorlyEffect,
      ballBounceGround,
      ballBounceWall,
      ballBounceFoulpole,
      ballCaughtByFielder,
      ballCaughtByCatcher,
      playerSlide,

		newaudio,

		announcerSingle,
		announcerSingle2,
		announcerDouble,
		announcerTriple,
		announcerHomeRun,
		announcerHomeRun2,
		announcerDoublePlay,
		announcerError,
		announcerOneRunScores,
		announcerTwoRunsScore,
		announcerThreeRunsScore,
		announcerThatsTheInning,
		announcerEasyInning,
		announcerThatsTheGame,
		announcerTheRunnerGoes,
		announcerWildPitch,
		announcerHeGetsBack,
		announcerWhatAPlay,
		announcerGrandSlam,
		announcerItsAHit,
		announcerOhMy,
		announcerEasyPlay,

       umpPlayBall,
       umpBallOne,
       umpBallTwo,
       umpBallThree,
       umpBallFour,
       umpFoul,
       umpStrike,
		umpStrike2,
       umpStrikeTwo,
       umpStrikeThree,
       umpOut,
       umpSafe,
       umpHesOut,

		rallyStart1,
		rallyStart2,
		rallyStart3,
		rallyStart4,
		rallyStart5,
		rallyStart6,
		rallyStart7,
		rallyStart8,
		rallyGoing1,
		rallyGoing2,
		rallyGoing3,
		rallyGoing4,
		rallyGoing5,
		rallyGoing6,
		rallyGoing7,

		stingerLong1,
		stingerLong2,
		stingerLong3,
		stingerLong4,
		stingerLong5,
		stingerShort1,
		stingerShort2,
		stingerShort3,
		stingerShort4,

		uiClick, 
		uiCurrencyPurchased,
		uiStinger, 
		uiSlide,
		uiUpgrade,
		uiPlayerLocked,
		uiScroll, 

		Count
	}


	public GameSoundManager() {}

	/// <summary>
	/// Looks the reference up in effectReferenceDict and returns null when it was not loaded. That
	/// covers newaudio and Count, and also the voice-over, rally or stinger groups when
	/// QualitySettingsConfig switched them off. It throws if called before LoadAudio has created
	/// the dictionary.
	/// </summary>
	protected ISoundEffect GetSoundEffect(SoundEffectReference effect)
	{
		ISoundEffect soundEffect = null;

		if (effectReferenceDict.ContainsKey(effect))
		{
			soundEffect = effectReferenceDict[effect];
		}

		// Null here is the normal result for a disabled or unloaded effect; callers are expected
		// to test for it rather than treat it as an error.
		return soundEffect;
	}

	//PlaySoundEffect:   playing a sound effect works differently than other files,
	//  but that's because this Game Sound Manager does more than other sound managers
	//  and automates some of these steps you normally would do externally, if you were
	//  not using the GameSoundManager
	public void PlaySoundEffect(SoundEffectReference effect, Vector3 position)
	{
		// Going through GetSoundEffect means a disabled group is skipped silently instead of
		// throwing on a null field, unlike the typed Play methods further down that call the
		// fields directly.
		ISoundEffect soundEffect = GetSoundEffect(effect);

		if (soundEffect != null) {
			soundEffect.Play(position);
		}
	}
	//PlaySoundEffect:   playing a sound effect works differently than other files,
	//  but that's because this Game Sound Manager does more than other sound managers
	//  and automates some of these steps you normally would do externally, if you were
	//  not using the GameSoundManager
	public void PlaySoundEffect(SoundEffectReference effect)
	{
		// Same null-tolerant path as the positioned overload, but it calls the no-argument Play of
		// the effect, so no world position is passed.
		ISoundEffect soundEffect = GetSoundEffect(effect);

		if (soundEffect != null)
		{
			soundEffect.Play();
		}
	}

	/// <summary>
	/// Stops the AudioSource that QuerySoundPools paired with this reference. The lookup is in
	/// soundPools, not effectReferenceDict, so it only works after Init has run QuerySoundPools.
	/// Effects with no matching pool object under the pool GameObject log an error here instead of
	/// stopping anything.
	/// </summary>
	public void StopSoundEffect(SoundEffectReference effect)
	{
		AudioSource soundPool = null;

		if (soundPools.ContainsKey(effect)) {
		
			soundPool = soundPools[effect];

			// The isPlaying test means an already silent source is left alone; a null entry would
			// only appear if a pooled object was destroyed after Init.
			if (soundPool != null && soundPool.isPlaying) {
				soundPool.Stop();
			}
		
		} else {
			// Reached for references that were never loaded and for loaded ones whose resource
			// name matched no AudioSource parent during QuerySoundPools.
			Debug.LogError("GameSoundManager.StopSoundEffect trying to stop SoundEffectReference named: " + effect.ToString() + ", but it does not exist in the soundPools Dictionary.");
		}
	}

	//********************************************************
	//Initialization
	//********************************************************

	public void Init() 
	{ 
		// Init can be called again; these flags are reset so Update does nothing while the lookups
		// are being rebuilt, and any crowd ramp in progress is dropped.
		bIsInitialized = false;
		bBackgroundCrowdPlaying = false;
		bGradualChangeToBackgroundCrowdVolume = false;
		
		// Order matters: QualitySettingsConfig sets the flags that LoadAudio reads to skip
		// optional groups, and QuerySoundPools needs both dictionaries that LoadAudio fills plus
		// the pool GameObject found just before it.
		QualitySettingsConfig();
		LoadAudio();

		// QuerySoundPools reads soundManagerPools without a null check, so the pool GameObject has
		// to be found first.
		QuerySoundManagerPools();
 		QuerySoundPools();

		// Only after this does Update start counting down delayed effects and ramping the crowd.
		bIsInitialized = true;

	}

	/// <summary>
	/// All three optional groups follow the one QualityManager.UseExtraSounds setting together;
	/// these flags both decide what LoadAudio loads and gate the matching public Play methods,
	/// which keeps those methods from touching fields that were never assigned.
	/// </summary>
	void QualitySettingsConfig() {
		if (QualityManager.UseExtraSounds) {
			bUsePostPlayStingers = true;
			bUseRallyCheers = true;
			bUseVoiceOvers = true;

		} else {
			bUsePostPlayStingers = false;
			bUseRallyCheers = false;
			bUseVoiceOvers = false;
		}
	}

	/// <summary>
	/// For each sound, fetches the effect by its resource name from the SoundManager singleton,
	/// stores it in its field, records its name in iSoundEffectLoadDetails and maps its
	/// SoundEffectReference to it in effectReferenceDict. The name record is what QuerySoundPools
	/// later matches against pool object names. Dictionary.Add throws on a repeated key, so each
	/// reference and each effect object may be added only once per call.
	/// </summary>
	void LoadAudio()
	{ 
		if (iSoundEffectLoadDetails == null) {
			iSoundEffectLoadDetails = new Dictionary<ISoundEffect, string>();
		}
		// Both dictionaries are cleared rather than replaced so a repeated Init starts from empty;
		// without this the second run's Add calls would throw on keys left from the first run.
		iSoundEffectLoadDetails.Clear();

		if (effectReferenceDict == null) {
			effectReferenceDict = new Dictionary<SoundEffectReference, ISoundEffect>();
		}
		effectReferenceDict.Clear();

		//************************************
		//Required sound effects:
		//***********************************
       ballCaughtByCatcher = SoundManager.Instance.GetEffect(ResourcesConfigName_BallCaughtByCatcher);
       // iSoundEffectLoadDetails is keyed by the effect object itself, so if GetEffect ever
       // returned null, or the same object for two names, this Add would throw and stop the rest
       // of the loading.
       iSoundEffectLoadDetails.Add(ballCaughtByCatcher, ResourcesConfigName_BallCaughtByCatcher);
       effectReferenceDict.Add(SoundEffectReference.ballCaughtByCatcher, ballCaughtByCatcher);

       ballCaughtByFielder = SoundManager.Instance.GetEffect(ResourcesConfigName_BallHitCaught);
       iSoundEffectLoadDetails.Add(ballCaughtByFielder, ResourcesConfigName_BallHitCaught);
       effectReferenceDict.Add(SoundEffectReference.ballCaughtByFielder, ballCaughtByFielder);

		// The ball, bat and slide effects in this first group load regardless of quality, so their
		// Play methods can call the fields without checking a flag.
		batSwingEffect = SoundManager.Instance.GetEffect(ResourcesConfigName_BatSwing);
		iSoundEffectLoadDetails.Add(batSwingEffect, ResourcesConfigName_BatSwing);
		effectReferenceDict.Add(SoundEffectReference.batSwingEffect, batSwingEffect);

		ballHitGreatEffect = SoundManager.Instance.GetEffect(ResourcesConfigName_BallHitFantastic);
		iSoundEffectLoadDetails.Add(ballHitGreatEffect, ResourcesConfigName_BallHitFantastic);
		effectReferenceDict.Add(SoundEffectReference.ballHitGreatEffect, ballHitGreatEffect);

        ballHitDecentEffect = SoundManager.Instance.GetEffect(ResourcesConfigName_BallHit01);
        iSoundEffectLoadDetails.Add(ballHitDecentEffect, ResourcesConfigName_BallHit01);
        effectReferenceDict.Add(SoundEffectReference.ballHitDecentEffect, ballHitDecentEffect);

        ballHitPoorlyEffect = SoundManager.Instance.GetEffect(ResourcesConfigName_BallHitPoor);
        iSoundEffectLoadDetails.Add(ballHitPoorlyEffect, ResourcesConfigName_BallHitPoor);
        effectReferenceDict.Add(SoundEffectReference.ballHitPoorlyEffect, ballHitPoorlyEffect);

        ballBounceGround = SoundManager.Instance.GetEffect(ResourcesConfigName_BallBounceGround);
        iSoundEffectLoadDetails.Add(ballBounceGround, ResourcesConfigName_BallBounceGround);
        effectReferenceDict.Add(SoundEffectReference.ballBounceGround, ballBounceGround);

        ballBounceWall = SoundManager.Instance.GetEffect(ResourcesConfigName_BallBounceWall);
        iSoundEffectLoadDetails.Add(ballBounceWall, ResourcesConfigName_BallBounceWall);
        effectReferenceDict.Add(SoundEffectReference.ballBounceWall, ballBounceWall);

        ballBounceFoulpole = SoundManager.Instance.GetEffect(ResourcesConfigName_BallBounceFoulpole);
        iSoundEffectLoadDetails.Add(ballBounceFoulpole, ResourcesConfigName_BallBounceFoulpole);
        effectReferenceDict.Add(SoundEffectReference.ballBounceFoulpole, ballBounceFoulpole);

        playerSlide = SoundManager.Instance.GetEffect(ResourcesConfigName_PlayerSlide);
        iSoundEffectLoadDetails.Add(playerSlide, ResourcesConfigName_PlayerSlide);
        effectReferenceDict.Add(SoundEffectReference.playerSlide, playerSlide);

		// Everything in this block, the announcer lines and the umpire calls, is loaded only with
		// extra sounds on. When it is off these fields stay null and every announcer and umpire
		// Play method returns early on the same flag.
		if (bUseVoiceOvers) { 
			//LineInCallHitAnnouncements
        //**********************************
			//AnnouncerSingle
			//**********************************
			announcerSingle = SoundManager.Instance.GetEffect(ResourcesConfigName_AnnouncerSingle);
			iSoundEffectLoadDetails.Add(announcerSingle, ResourcesConfigName_AnnouncerSingle);
			effectReferenceDict.Add(SoundEffectReference.announcerSingle, announcerSingle);

			//AnnouncerSingle2
			announcerSingle2 = SoundManager.Instance.GetEffect(ResourcesConfigName_AnnouncerBaseHit);
			// announcerSingle2 is loaded from the base-hit resource and announcerHomeRun2 from the
			// outta-here resource; PlayAnnouncerSingle and PlayAnnouncerHomeRun choose between
			// each pair at random.
			iSoundEffectLoadDetails.Add(announcerSingle2, ResourcesConfigName_AnnouncerBaseHit);
			effectReferenceDict.Add(SoundEffectReference.announcerSingle2, announcerSingle2);

			//announcerDouble
			announcerDouble = SoundManager.Instance.GetEffect(ResourcesConfigName_AnnouncerDouble);
			iSoundEffectLoadDetails.Add(announcerDouble, ResourcesConfigName_AnnouncerDouble);
			effectReferenceDict.Add(SoundEffectReference.announcerDouble, announcerDouble);

			//announcerTriple
			announcerTriple = SoundManager.Instance.GetEffect(ResourcesConfigName_AnnouncerTriple);
			iSoundEffectLoadDetails.Add(announcerTriple, ResourcesConfigName_AnnouncerTriple);
			effectReferenceDict.Add(SoundEffectReference.announcerTriple, announcerTriple);

			//announcerHomeRun
			announcerHomeRun = SoundManager.Instance.GetEffect(ResourcesConfigName_AnnouncerHomeRun);
			iSoundEffectLoadDetails.Add(announcerHomeRun, ResourcesConfigName_AnnouncerHomeRun);
			effectReferenceDict.Add(SoundEffectReference.announcerHomeRun, announcerHomeRun);

			//announcerHomeRun2
			announcerHomeRun2 = SoundManager.Instance.GetEffect(ResourcesConfigName_AnnouncerItsOuttaHere);
			iSoundEffectLoadDetails.Add(announcerHomeRun2, ResourcesConfigName_AnnouncerItsOuttaHere);
			effectReferenceDict.Add(SoundEffectReference.announcerHomeRun2, announcerHomeRun2);

			//AnnouncerDoublePlay
			announcerDoublePlay = SoundManager.Instance.GetEffect(ResourcesConfigName_AnnouncerDoublePlay);
			iSoundEffectLoadDetails.Add(announcerDoublePlay, ResourcesConfigName_AnnouncerDoublePlay);
			effectReferenceDict.Add(SoundEffectReference.announcerDoublePlay, announcerDoublePlay);

			//AnnouncerError
			announcerError = SoundManager.Instance.GetEffect(ResourcesConfigName_AnnouncerError);
			iSoundEffectLoadDetails.Add(announcerError, ResourcesConfigName_AnnouncerError);
			effectReferenceDict.Add(SoundEffectReference.announcerError, announcerError);

			//LineInCallScoringAnnouncements

			//AnnouncerOneRunScores
			announcerOneRunScores = SoundManager.Instance.GetEffect(ResourcesConfigName_AnnouncerRunScores);
			// The one-run reference uses the RunScores resource and the three-run reference uses
			// the ThreeRunsComeHome resource, so the enum name and the resource name differ here.
			iSoundEffectLoadDetails.Add(announcerOneRunScores, ResourcesConfigName_AnnouncerRunScores);
			effectReferenceDict.Add(SoundEffectReference.announcerOneRunScores, announcerOneRunScores);

			//AnnouncerTwoRunsScore
			announcerTwoRunsScore = SoundManager.Instance.GetEffect(ResourcesConfigName_AnnouncerTwoRunsScore);
			iSoundEffectLoadDetails.Add(announcerTwoRunsScore, ResourcesConfigName_AnnouncerTwoRunsScore);
			effectReferenceDict.Add(SoundEffectReference.announcerTwoRunsScore, announcerTwoRunsScore);

			//AnnouncerThreeRunsScore                     
			announcerThreeRunsScore = SoundManager.Instance.GetEffect(ResourcesConfigName_AnnouncerThreeRunsComeHome);
			iSoundEffectLoadDetails.Add(announcerThreeRunsScore, ResourcesConfigName_AnnouncerThreeRunsComeHome);
			effectReferenceDict.Add(SoundEffectReference.announcerThreeRunsScore, announcerThreeRunsScore);

			//LineInCallNoScoringAnnouncements

			//AnnouncerThatsTheInning
			announcerThatsTheInning = SoundManager.Instance.GetEffect(ResourcesConfigName_AnnouncerThatsTheInning);
			iSoundEffectLoadDetails.Add(announcerThatsTheInning, ResourcesConfigName_AnnouncerThatsTheInning);
			effectReferenceDict.Add(SoundEffectReference.announcerThatsTheInning, announcerThatsTheInning);

			//AnnouncerEasyInning
			announcerEasyInning = SoundManager.Instance.GetEffect(ResourcesConfigName_AnnouncerEasyInning);
			iSoundEffectLoadDetails.Add(announcerEasyInning, ResourcesConfigName_AnnouncerEasyInning);
			effectReferenceDict.Add(SoundEffectReference.announcerEasyInning, announcerEasyInning);

			//AnnouncerThatsTheGame
			announcerThatsTheGame = SoundManager.Instance.GetEffect(ResourcesConfigName_AnnouncerThatsTheGame);
			iSoundEffectLoadDetails.Add(announcerThatsTheGame, ResourcesConfigName_AnnouncerThatsTheGame);
			effectReferenceDict.Add(SoundEffectReference.announcerThatsTheGame, announcerThatsTheGame);

			//AnnouncerTheRunnerGoes
			announcerTheRunnerGoes = SoundManager.Instance.GetEffect(ResourcesConfigName_AnnouncerTheRunnerGoes);
			iSoundEffectLoadDetails.Add(announcerTheRunnerGoes, ResourcesConfigName_AnnouncerTheRunnerGoes);
			effectReferenceDict.Add(SoundEffectReference.announcerTheRunnerGoes, announcerTheRunnerGoes);

			//OnFieldEvents

			//AnnouncerWildPitch
			announcerWildPitch = SoundManager.Instance.GetEffect(ResourcesConfigName_AnnouncerWildPitch);
			iSoundEffectLoadDetails.Add(announcerWildPitch, ResourcesConfigName_AnnouncerWildPitch);
			effectReferenceDict.Add(SoundEffectReference.announcerWildPitch, announcerWildPitch);

			//AnnouncerHeGetsBack
			announcerHeGetsBack = SoundManager.Instance.GetEffect(ResourcesConfigName_AnnouncerHeGetsBack);
			iSoundEffectLoadDetails.Add(announcerHeGetsBack, ResourcesConfigName_AnnouncerHeGetsBack);
			effectReferenceDict.Add(SoundEffectReference.announcerHeGetsBack, announcerHeGetsBack);

			//OneShotAnnouncements

			//AnnouncerItsAHit
			announcerItsAHit = SoundManager.Instance.GetEffect(ResourcesConfigName_AnnouncerItsAHit);
			iSoundEffectLoadDetails.Add(announcerItsAHit, ResourcesConfigName_AnnouncerItsAHit);
			effectReferenceDict.Add(SoundEffectReference.announcerItsAHit, announcerItsAHit);

			//AnnouncerOhMy
			announcerOhMy = SoundManager.Instance.GetEffect(ResourcesConfigName_AnnouncerOhMy);
			iSoundEffectLoadDetails.Add(announcerOhMy, ResourcesConfigName_AnnouncerOhMy);
			effectReferenceDict.Add(SoundEffectReference.announcerOhMy, announcerOhMy);

			//AnnouncerEasyPlay
			announcerEasyPlay = SoundManager.Instance.GetEffect(ResourcesConfigName_AnnouncerEasyPlay);
			iSoundEffectLoadDetails.Add(announcerEasyPlay, ResourcesConfigName_AnnouncerEasyPlay);
			effectReferenceDict.Add(SoundEffectReference.announcerEasyPlay, announcerEasyPlay);

			//announcerWhatAPlay
			announcerWhatAPlay = SoundManager.Instance.GetEffect(ResourcesConfigName_AnnouncerWhatAPlay);
			iSoundEffectLoadDetails.Add(announcerWhatAPlay, ResourcesConfigName_AnnouncerWhatAPlay);
			effectReferenceDict.Add(SoundEffectReference.announcerWhatAPlay, announcerWhatAPlay);

			//AnnouncerGrandSlam
			announcerGrandSlam = SoundManager.Instance.GetEffect(ResourcesConfigName_AnnouncerGrandSlam);
			iSoundEffectLoadDetails.Add(announcerGrandSlam, ResourcesConfigName_AnnouncerGrandSlam);
			effectReferenceDict.Add(SoundEffectReference.announcerGrandSlam, announcerGrandSlam);

			//LineInCallUmpire
			//UMP_PLAYBALL1
			umpPlayBall = SoundManager.Instance.GetEffect(ResourcesConfigName_UMPPlayBall1);
			// Umpire calls are gated by the voice-over flag too, so turning off extra sounds also
			// silences ball, strike, foul, out and safe calls.
			iSoundEffectLoadDetails.Add(umpPlayBall, ResourcesConfigName_UMPPlayBall1);
			effectReferenceDict.Add(SoundEffectReference.umpPlayBall, umpPlayBall);

			//UMP_BALL1
			umpBallOne = SoundManager.Instance.GetEffect(ResourcesConfigName_UMPBall1);
			iSoundEffectLoadDetails.Add(umpBallOne, ResourcesConfigName_UMPBall1);
			effectReferenceDict.Add(SoundEffectReference.umpBallOne, umpBallOne);

			//UMP_BALL2
			umpBallTwo = SoundManager.Instance.GetEffect(ResourcesConfigName_UMPBall2);
			iSoundEffectLoadDetails.Add(umpBallTwo, ResourcesConfigName_UMPBall2);
			effectReferenceDict.Add(SoundEffectReference.umpBallTwo, umpBallTwo);

			//UMP_BALLTHREE1
			umpBallThree = SoundManager.Instance.GetEffect(ResourcesConfigName_UMPBallThree1);
			iSoundEffectLoadDetails.Add(umpBallThree, ResourcesConfigName_UMPBallThree1);
			effectReferenceDict.Add(SoundEffectReference.umpBallThree, umpBallThree);

			//UMP_BALLFOUR1
			umpBallFour = SoundManager.Instance.GetEffect(ResourcesConfigName_UMPBallFour1);
			iSoundEffectLoadDetails.Add(umpBallFour, ResourcesConfigName_UMPBallFour1);
			effectReferenceDict.Add(SoundEffectReference.umpBallFour, umpBallFour);

			//UMP_FOUL1
			umpFoul = SoundManager.Instance.GetEffect(ResourcesConfigName_UMPFoul1);
			iSoundEffectLoadDetails.Add(umpFoul, ResourcesConfigName_UMPFoul1);
			effectReferenceDict.Add(SoundEffectReference.umpFoul, umpFoul);

			//UMP_STRIKE1
			umpStrike = SoundManager.Instance.GetEffect(ResourcesConfigName_UMPStrike1);
			iSoundEffectLoadDetails.Add(umpStrike, ResourcesConfigName_UMPStrike1);
			effectReferenceDict.Add(SoundEffectReference.umpStrike, umpStrike);

			//UMP_STRIKE2
			umpStrike2 = SoundManager.Instance.GetEffect(ResourcesConfigName_UMPStrike2);
			iSoundEffectLoadDetails.Add(umpStrike2, ResourcesConfigName_UMPStrike2);
			effectReferenceDict.Add(SoundEffectReference.umpStrike2, umpStrike2);

			//UMP_STRIKETWO1
			umpStrikeTwo = SoundManager.Instance.GetEffect(ResourcesConfigName_UMPStrikeTwo1);
			iSoundEffectLoadDetails.Add(umpStrikeTwo, ResourcesConfigName_UMPStrikeTwo1);
			effectReferenceDict.Add(SoundEffectReference.umpStrikeTwo, umpStrikeTwo);

			//UMP_STRIKETHREE1
			umpStrikeThree = SoundManager.Instance.GetEffect(ResourcesConfigName_UMPStrikeThree1);
			iSoundEffectLoadDetails.Add(umpStrikeThree, ResourcesConfigName_UMPStrikeThree1);
			effectReferenceDict.Add(SoundEffectReference.umpStrikeThree, umpStrikeThree);

			//UMP_OUT1
			umpOut = SoundManager.Instance.GetEffect(ResourcesConfigName_UMPOut1);
			iSoundEffectLoadDetails.Add(umpOut, ResourcesConfigName_UMPOut1);
			effectReferenceDict.Add(SoundEffectReference.umpOut, umpOut);

			//UMP_SAFE1
			umpSafe = SoundManager.Instance.GetEffect(ResourcesConfigName_UMPSafe1);
			iSoundEffectLoadDetails.Add(umpSafe, ResourcesConfigName_UMPSafe1);
			effectReferenceDict.Add(SoundEffectReference.umpSafe, umpSafe);

			//UMP_HESOUT
			umpHesOut = SoundManager.Instance.GetEffect(ResourcesConfigName_UMPHesOut);
			iSoundEffectLoadDetails.Add(umpHesOut, ResourcesConfigName_UMPHesOut);
			effectReferenceDict.Add(SoundEffectReference.umpHesOut, umpHesOut);
		}


		//Re: Rally Cheers
		if (bUseRallyCheers) { 
			//LineInRallyCheerLaunch
			rallyStart1 = SoundManager.Instance.GetEffect(ResourcesConfigName_DrumsPattern1);
			// rallyStart1 to rallyStart4 come from the four drum patterns and rallyStart5 to
			// rallyStart8 from organ patterns 4 to 7. The rallyGoing set below uses organ patterns
			// 1, 2, 3, 8 and 9 and the two trumpet patterns, so each resource is used by exactly
			// one field.
			iSoundEffectLoadDetails.Add(rallyStart1, ResourcesConfigName_DrumsPattern1);
			effectReferenceDict.Add(SoundEffectReference.rallyStart1, rallyStart1);

			rallyStart2 = SoundManager.Instance.GetEffect(ResourcesConfigName_DrumsPattern2);
			iSoundEffectLoadDetails.Add(rallyStart2, ResourcesConfigName_DrumsPattern2);
			effectReferenceDict.Add(SoundEffectReference.rallyStart2, rallyStart2);

			rallyStart3 = SoundManager.Instance.GetEffect(ResourcesConfigName_DrumsPattern3);
			iSoundEffectLoadDetails.Add(rallyStart3, ResourcesConfigName_DrumsPattern3);
			effectReferenceDict.Add(SoundEffectReference.rallyStart3, rallyStart3);

			rallyStart4 = SoundManager.Instance.GetEffect(ResourcesConfigName_DrumsPattern4);
			iSoundEffectLoadDetails.Add(rallyStart4, ResourcesConfigName_DrumsPattern4);
			effectReferenceDict.Add(SoundEffectReference.rallyStart4, rallyStart4);

			rallyStart5 = SoundManager.Instance.GetEffect(ResourcesConfigName_OrganPattern4);
			iSoundEffectLoadDetails.Add(rallyStart5, ResourcesConfigName_OrganPattern4);
			effectReferenceDict.Add(SoundEffectReference.rallyStart5, rallyStart5);

			rallyStart6 = SoundManager.Instance.GetEffect(ResourcesConfigName_OrganPattern5);
			iSoundEffectLoadDetails.Add(rallyStart6, ResourcesConfigName_OrganPattern5);
			effectReferenceDict.Add(SoundEffectReference.rallyStart6, rallyStart6);

			rallyStart7 = SoundManager.Instance.GetEffect(ResourcesConfigName_OrganPattern6);
			iSoundEffectLoadDetails.Add(rallyStart7, ResourcesConfigName_OrganPattern6);
			effectReferenceDict.Add(SoundEffectReference.rallyStart7, rallyStart7);

			rallyStart8 = SoundManager.Instance.GetEffect(ResourcesConfigName_OrganPattern7);
			iSoundEffectLoadDetails.Add(rallyStart8, ResourcesConfigName_OrganPattern7);
			effectReferenceDict.Add(SoundEffectReference.rallyStart8, rallyStart8);

			//LineInRallyCheerGoing
			rallyGoing1 = SoundManager.Instance.GetEffect(ResourcesConfigName_OrganPattern1);
			iSoundEffectLoadDetails.Add(rallyGoing1, ResourcesConfigName_OrganPattern1);
			effectReferenceDict.Add(SoundEffectReference.rallyGoing1, rallyGoing1);

			rallyGoing2 = SoundManager.Instance.GetEffect(ResourcesConfigName_OrganPattern2);
			iSoundEffectLoadDetails.Add(rallyGoing2, ResourcesConfigName_OrganPattern2);
			effectReferenceDict.Add(SoundEffectReference.rallyGoing2, rallyGoing2);

			rallyGoing3 = SoundManager.Instance.GetEffect(ResourcesConfigName_OrganPattern3);
			iSoundEffectLoadDetails.Add(rallyGoing3, ResourcesConfigName_OrganPattern3);
			effectReferenceDict.Add(SoundEffectReference.rallyGoing3, rallyGoing3);

			rallyGoing4 = SoundManager.Instance.GetEffect(ResourcesConfigName_OrganPattern8);
			iSoundEffectLoadDetails.Add(rallyGoing4, ResourcesConfigName_OrganPattern8);
			effectReferenceDict.Add(SoundEffectReference.rallyGoing4, rallyGoing4);

			rallyGoing5 = SoundManager.Instance.GetEffect(ResourcesConfigName_OrganPattern9);
			iSoundEffectLoadDetails.Add(rallyGoing5, ResourcesConfigName_OrganPattern9);
			effectReferenceDict.Add(SoundEffectReference.rallyGoing5, rallyGoing5);

			rallyGoing6 = SoundManager.Instance.GetEffect(ResourcesConfigName_TrumpetPattern1);
			iSoundEffectLoadDetails.Add(rallyGoing6, ResourcesConfigName_TrumpetPattern1);
			effectReferenceDict.Add(SoundEffectReference.rallyGoing6, rallyGoing6);

			rallyGoing7 = SoundManager.Instance.GetEffect(ResourcesConfigName_TrumpetPattern2);
			iSoundEffectLoadDetails.Add(rallyGoing7, ResourcesConfigName_TrumpetPattern2);
			effectReferenceDict.Add(SoundEffectReference.rallyGoing7, rallyGoing7);
		}


		//Re: Post-Play Stingers
		if (bUsePostPlayStingers) {
			//PopSting4
			stingerLong1 = SoundManager.Instance.GetEffect(ResourcesConfigName_PopSting4);
			// The long stingers take PopSting4, PopSting11, Stinger4, PopSting6 and PopSting27,
			// and the short ones take PopSting1a, PopSting2a, PopSting5 and PopSting9b.
			// PlayLongPostPlayStinger and PlayShortPostPlayStinger index these in that order.
			iSoundEffectLoadDetails.Add(stingerLong1, ResourcesConfigName_PopSting4);
			effectReferenceDict.Add(SoundEffectReference.stingerLong1, stingerLong1);

			//PopSting11
			stingerLong2 = SoundManager.Instance.GetEffect(ResourcesConfigName_PopSting11);
			iSoundEffectLoadDetails.Add(stingerLong2, ResourcesConfigName_PopSting11);
			effectReferenceDict.Add(SoundEffectReference.stingerLong2, stingerLong2);

			//Stinger4
			stingerLong3 = SoundManager.Instance.GetEffect(ResourcesConfigName_Stinger4);
			iSoundEffectLoadDetails.Add(stingerLong3, ResourcesConfigName_Stinger4);
			effectReferenceDict.Add(SoundEffectReference.stingerLong3, stingerLong3);

			//PopSting6
			stingerLong4 = SoundManager.Instance.GetEffect(ResourcesConfigName_PopSting6);
			iSoundEffectLoadDetails.Add(stingerLong4, ResourcesConfigName_PopSting6);
			effectReferenceDict.Add(SoundEffectReference.stingerLong4, stingerLong4);

			//PopSting27
			stingerLong5 = SoundManager.Instance.GetEffect(ResourcesConfigName_PopSting27);
			iSoundEffectLoadDetails.Add(stingerLong5, ResourcesConfigName_PopSting27);
			effectReferenceDict.Add(SoundEffectReference.stingerLong5, stingerLong5);

			//PopSting1a
			stingerShort1 = SoundManager.Instance.GetEffect(ResourcesConfigName_PopSting1a);
			iSoundEffectLoadDetails.Add(stingerShort1, ResourcesConfigName_PopSting1a);
			effectReferenceDict.Add(SoundEffectReference.stingerShort1, stingerShort1);

			//PopSting2a
			stingerShort2 = SoundManager.Instance.GetEffect(ResourcesConfigName_PopSting2a);
			iSoundEffectLoadDetails.Add(stingerShort2, ResourcesConfigName_PopSting2a);
			effectReferenceDict.Add(SoundEffectReference.stingerShort2, stingerShort2);

			//PopSting5
			stingerShort3 = SoundManager.Instance.GetEffect(ResourcesConfigName_PopSting5);
			iSoundEffectLoadDetails.Add(stingerShort3, ResourcesConfigName_PopSting5);
			effectReferenceDict.Add(SoundEffectReference.stingerShort3, stingerShort3);

			//PopSting9b
			stingerShort4 = SoundManager.Instance.GetEffect(ResourcesConfigName_PopSting9b);
			iSoundEffectLoadDetails.Add(stingerShort4, ResourcesConfigName_PopSting9b);
			effectReferenceDict.Add(SoundEffectReference.stingerShort4, stingerShort4);
		}


		//********************

		//MainMenuSFX
		//click
		uiClick = SoundManager.Instance.GetEffect(ResourcesConfigName_click);
		// The UI sounds load regardless of quality, so the PlayUI methods call their fields with
		// no flag check.
		iSoundEffectLoadDetails.Add(uiClick, ResourcesConfigName_click);
		effectReferenceDict.Add(SoundEffectReference.uiClick, uiClick);

		//currency_purchased
		uiCurrencyPurchased = SoundManager.Instance.GetEffect(ResourcesConfigName_currency_purchased);
		iSoundEffectLoadDetails.Add(uiCurrencyPurchased, ResourcesConfigName_currency_purchased);
		effectReferenceDict.Add(SoundEffectReference.uiCurrencyPurchased, uiCurrencyPurchased);

		//UI_impact_stinger
		uiStinger = SoundManager.Instance.GetEffect(ResourcesConfigName_UI_impact_stinger);
		iSoundEffectLoadDetails.Add(uiStinger, ResourcesConfigName_UI_impact_stinger);
		effectReferenceDict.Add(SoundEffectReference.uiStinger, uiStinger);

		//UI_slide_1
		uiSlide = SoundManager.Instance.GetEffect(ResourcesConfigName_UI_slide_1);
		iSoundEffectLoadDetails.Add(uiSlide, ResourcesConfigName_UI_slide_1);
		effectReferenceDict.Add(SoundEffectReference.uiSlide, uiSlide);

		//UpgradedSFX
		//upgraded_1
		uiUpgrade = SoundManager.Instance.GetEffect(ResourcesConfigName_upgraded_1);
		iSoundEffectLoadDetails.Add(uiUpgrade, ResourcesConfigName_upgraded_1);
		effectReferenceDict.Add(SoundEffectReference.uiUpgrade, uiUpgrade);

		//Unlocked Player SFX
		//UI_Player_Locked
		uiPlayerLocked = SoundManager.Instance.GetEffect(ResourcesConfigName_UI_Player_Locked);
		iSoundEffectLoadDetails.Add(uiPlayerLocked, ResourcesConfigName_UI_Player_Locked);
		effectReferenceDict.Add(SoundEffectReference.uiPlayerLocked, uiPlayerLocked);

		//PowerupPurchaseSFX
		//UI_Scroll
		uiScroll = SoundManager.Instance.GetEffect(ResourcesConfigName_UI_Scroll);
		iSoundEffectLoadDetails.Add(uiScroll, ResourcesConfigName_UI_Scroll);
		effectReferenceDict.Add(SoundEffectReference.uiScroll, uiScroll);
	}

 
	/// <summary>
	/// GameObject.Find searches by name and returns null when no active object has it; the result
	/// is used by QuerySoundPools without a further check.
	/// </summary>
	void QuerySoundManagerPools()
	{
		soundManagerPools = GameObject.Find(SoundManagerPoolsGameObjectName);
	}

	/// <summary>
	/// Builds soundPools, the map from each loaded reference to the AudioSource that plays it. The
	/// pairing is by name: an AudioSource belongs to an effect when its parent GameObject is named
	/// with that effect's resource name.
	/// </summary>
	void QuerySoundPools()
	{
		if (soundPools == null) {
			soundPools = new Dictionary<SoundEffectReference, AudioSource>();
		}
		// Cleared so a repeated Init rebuilds the pairing from scratch; soundPools.Add would
		// otherwise throw on references already present.
		soundPools.Clear();

		ISoundEffect soundEffect = null;
		// Passing true includes AudioSources on inactive children, so pool objects that are
		// switched off still get paired.
		AudioSource[] audioSources = soundManagerPools.GetComponentsInChildren<AudioSource>(true);
		AudioSource audioSource = null;
		// Iterates every enum member, including newaudio and Count, but GetSoundEffect returns
		// null for anything LoadAudio did not add, so only loaded effects are paired.
		foreach (SoundEffectReference soundEffectReference in Enum.GetValues(typeof(SoundEffectReference)))
		{
			soundEffect = GetSoundEffect(soundEffectReference);
			if (soundEffect != null) {
				
				if (audioSources != null) {
					for (int i = 0; i < audioSources.Length; i++) {
						audioSource = audioSources[i];
						// The effect's resource name is read back from iSoundEffectLoadDetails and
						// compared with the name of the AudioSource's parent object. For example,
						// batSwingEffect matches a source whose parent is named BatSwing. The
						// break keeps only the first match, so each reference gets at most one
						// source.
						if (audioSource != null && audioSource.transform.parent.gameObject.name == iSoundEffectLoadDetails[soundEffect]) {
							soundPools.Add(soundEffectReference, audioSource);
							break;
						}
					}
				}
			}
		}
	}


	/// <summary>
	/// Per-frame work, done only after Init finished and while a GameplayManager exists: counting
	/// down delayed effects, then stepping the background crowd volume. Time.deltaTime is used for
	/// both, so delays and ramps are measured in scaled game seconds.
	/// </summary>
	public void Update()
	{
		//If we're time-delaying sounds, handle that update here
		if (bIsInitialized && GameplayManager.Instance != null) {

			float fDeltaTime;

			// The list stays null until the first delayed effect is queued, so this skips the loop
			// before any delay was ever requested.
			if (listDelayedSoundEffects != null) { 
				fDeltaTime = Time.deltaTime;
				int i;
				int iCountListDelayedSoundEffects = listDelayedSoundEffects.Count;
				// The loop runs from the end toward the start because entries are removed while
				// iterating; removing from the back leaves the indices still to be visited
				// unchanged.
				for (i = iCountListDelayedSoundEffects - 1; i >= 0; i--) { 
					DelayedSoundEffect delayedSoundEffect = listDelayedSoundEffects[i];
					// An entry fires on the frame where its remaining time is no more than that
					// frame's delta. For example, with 0.3 s remaining and 0.1 s frames it goes
					// 0.3 to 0.2 to 0.1, then plays on the third frame. The entry is played at its
					// stored position and then dropped from the list.
					if (delayedSoundEffect.fTimeRemaining <= fDeltaTime) { 
						delayedSoundEffect.sound.Play(delayedSoundEffect.v3Loc);
						listDelayedSoundEffects.Remove(delayedSoundEffect);
					} else {
						delayedSoundEffect.fTimeRemaining -= fDeltaTime;
					}
				}
			}

			//If the background crowd volume is ramping, handle that update here
			if (bBackgroundCrowdPlaying && bGradualChangeToBackgroundCrowdVolume) {
				// Ramping only runs while the crowd source was started by StartBackgroundCrowd and
				// a target is pending, so a target set before the crowd plays is applied once it
				// starts.
				fDeltaTime = Time.deltaTime;
				float fBackgroundCrowdDelta;
                const float SLOW_CROWD_RAMP_UP_SPEED_PER_SECOND = 0.125f;
                const float FAST_CROWD_RAMP_UP_SPEED_PER_SECOND = 1f;
                // The speed is chosen per call of SetBackgroundCrowdVolumeGradual. A rise from 0.1
                // to 0.5 takes 0.4 / 0.125 = 3.2 s at the slow rate and 0.4 s at the fast rate; at
                // 50 frames a second the slow step is 0.0025 per frame.
                if (bFastRampUpBackgroundCrowdVolume) { 
                    fBackgroundCrowdDelta = fDeltaTime * FAST_CROWD_RAMP_UP_SPEED_PER_SECOND;
                } else {
                    fBackgroundCrowdDelta = fDeltaTime * SLOW_CROWD_RAMP_UP_SPEED_PER_SECOND;
                }

                // The current volume is read back from the AudioSource each frame, so changes made
                // to it elsewhere become the new starting point of the ramp.
                float fBackgroundCrowdCurrentVolume = GameplayManager.Instance.AudioBackgroundCrowd.volume;

				// Moves up or down by one step. When the remaining gap is no larger than the step,
				// it snaps exactly onto the target and clears the ramp flag, which stops the
				// volume from overshooting or oscillating around the target.
				if (fDesiredBackgroundCrowdVolume > fBackgroundCrowdCurrentVolume) {
					if ((fDesiredBackgroundCrowdVolume - fBackgroundCrowdCurrentVolume) > fBackgroundCrowdDelta) {
						GameplayManager.Instance.AudioBackgroundCrowd.volume = GameplayManager.Instance.AudioBackgroundCrowd.volume + fBackgroundCrowdDelta;
					} else {
						GameplayManager.Instance.AudioBackgroundCrowd.volume = fDesiredBackgroundCrowdVolume;
						bGradualChangeToBackgroundCrowdVolume = false;
					}
				} else {
					if ((fBackgroundCrowdCurrentVolume - fDesiredBackgroundCrowdVolume) > fBackgroundCrowdDelta) {
						GameplayManager.Instance.AudioBackgroundCrowd.volume = GameplayManager.Instance.AudioBackgroundCrowd.volume - fBackgroundCrowdDelta;
					} else {
						GameplayManager.Instance.AudioBackgroundCrowd.volume = fDesiredBackgroundCrowdVolume;
						bGradualChangeToBackgroundCrowdVolume = false;
					}
				}
			}

		}
	}
		
	/// <summary>
	/// Resource names passed to SoundManager.Instance.GetEffect. The same strings are stored in
	/// iSoundEffectLoadDetails and compared with pool object names in QuerySoundPools, so renaming
	/// one also needs the matching asset and pool object renamed.
	/// </summary>
	private const string ResourcesConfigName_BallCaughtByCatcher = "BallCatcherCaught";
	private const string ResourcesConfigName_BallHitCaught = "BallHitCaught";
	private const string ResourcesConfigName_BatSwing = "BatSwing";
	private const string ResourcesConfigName_BallHitFantastic = "BallHitFantastic";
	private const string ResourcesConfigName_BallHit01 = "BallHit01";
	private const string ResourcesConfigName_BallHitPoor = "BallHitPoor";
	private const string ResourcesConfigName_BallBounceGround = "BallBounceGround";
	private const string ResourcesConfigName_BallBounceWall = "BallBounceWall";
	private const string ResourcesConfigName_BallBounceFoulpole = "BallBounceFoulpole";
	private const string ResourcesConfigName_PlayerSlide = "PlayerSlide";
	private const string ResourcesConfigName_AnnouncerSingle = "AnnouncerSingle";
	private const string ResourcesConfigName_AnnouncerBaseHit = "AnnouncerBaseHit";
	private const string ResourcesConfigName_AnnouncerDouble = "AnnouncerDouble";
	private const string ResourcesConfigName_AnnouncerTriple = "AnnouncerTriple";
	private const string ResourcesConfigName_AnnouncerHomeRun = "AnnouncerHomeRun";
	private const string ResourcesConfigName_AnnouncerItsOuttaHere = "AnnouncerItsOuttaHere";
	private const string ResourcesConfigName_AnnouncerDoublePlay = "AnnouncerDoublePlay";
	private const string ResourcesConfigName_AnnouncerError = "AnnouncerError";
	private const string ResourcesConfigName_AnnouncerRunScores = "AnnouncerRunScores";
	private const string ResourcesConfigName_AnnouncerTwoRunsScore = "AnnouncerTwoRunsScore";
	private const string ResourcesConfigName_AnnouncerThreeRunsComeHome = "AnnouncerThreeRunsComeHome";
	private const string ResourcesConfigName_AnnouncerThatsTheInning = "AnnouncerThatsTheInning";
	private const string ResourcesConfigName_AnnouncerEasyInning = "AnnouncerEasyInning";
	private const string ResourcesConfigName_AnnouncerThatsTheGame = "AnnouncerThatsTheGame";
	private const string ResourcesConfigName_AnnouncerTheRunnerGoes = "AnnouncerTheRunnerGoes";
	private const string ResourcesConfigName_AnnouncerWildPitch = "AnnouncerWildPitch";
	private const string ResourcesConfigName_AnnouncerHeGetsBack = "AnnouncerHeGetsBack";
	private const string ResourcesConfigName_AnnouncerItsAHit = "AnnouncerItsAHit";
	private const string ResourcesConfigName_AnnouncerOhMy = "AnnouncerOhMy";
	private const string ResourcesConfigName_AnnouncerEasyPlay = "AnnouncerEasyPlay";
	private const string ResourcesConfigName_AnnouncerWhatAPlay = "AnnouncerWhatAPlay";
	private const string ResourcesConfigName_AnnouncerGrandSlam = "AnnouncerGrandSlam";
	private const string ResourcesConfigName_UMPPlayBall1 = "UMPPlayBall1";
	private const string ResourcesConfigName_UMPBall1 = "UMPBall1";
	private const string ResourcesConfigName_UMPBall2 = "UMPBall2";
	private const string ResourcesConfigName_UMPBallThree1 = "UMPBallThree1";
	private const string ResourcesConfigName_UMPBallFour1 = "UMPBallFour1";
	private const string ResourcesConfigName_UMPFoul1 = "UMPFoul1";
	private const string ResourcesConfigName_UMPStrike1 = "UMPStrike1";
	private const string ResourcesConfigName_UMPStrike2 = "UMPStrike2";
	private const string ResourcesConfigName_UMPStrikeTwo1 = "UMPStrikeTwo1";
	private const string ResourcesConfigName_UMPStrikeThree1 = "UMPStrikeThree1";
	private const string ResourcesConfigName_UMPOut1 = "UMPOut1";
	private const string ResourcesConfigName_UMPSafe1 = "UMPSafe1";
	private const string ResourcesConfigName_UMPHesOut = "UMPHesOut";
	private const string ResourcesConfigName_DrumsPattern1 = "DrumsPattern1";
	private const string ResourcesConfigName_DrumsPattern2 = "DrumsPattern2";
	private const string ResourcesConfigName_DrumsPattern3 = "DrumsPattern3";
	private const string ResourcesConfigName_DrumsPattern4 = "DrumsPattern4";
	private const string ResourcesConfigName_OrganPattern1 = "OrganPattern1";
	private const string ResourcesConfigName_OrganPattern2 = "OrganPattern2";
	private const string ResourcesConfigName_OrganPattern3 = "OrganPattern3";
	private const string ResourcesConfigName_OrganPattern4 = "OrganPattern4";
	private const string ResourcesConfigName_OrganPattern5 = "OrganPattern5";
	private const string ResourcesConfigName_OrganPattern6 = "OrganPattern6";
	private const string ResourcesConfigName_OrganPattern7 = "OrganPattern7";
	private const string ResourcesConfigName_OrganPattern8 = "OrganPattern8";
	private const string ResourcesConfigName_OrganPattern9 = "OrganPattern9";
	private const string ResourcesConfigName_TrumpetPattern1 = "TrumpetPattern1";
	private const string ResourcesConfigName_TrumpetPattern2 = "TrumpetPattern2";
	private const string ResourcesConfigName_PopSting4 = "PopSting4";
	private const string ResourcesConfigName_PopSting11 = "PopSting11";
	private const string ResourcesConfigName_Stinger4 = "Stinger4";
	private const string ResourcesConfigName_PopSting6 = "PopSting6";
	private const string ResourcesConfigName_PopSting27 = "PopSting27";
	private const string ResourcesConfigName_PopSting1a = "PopSting1a";
	private const string ResourcesConfigName_PopSting2a = "PopSting2a";
	private const string ResourcesConfigName_PopSting5 = "PopSting5";
	private const string ResourcesConfigName_PopSting9b = "PopSting9b";
	private const string ResourcesConfigName_click = "click";
	private const string ResourcesConfigName_currency_purchased = "currency_purchased";
	private const string ResourcesConfigName_UI_impact_stinger = "UI_impact_stinger";
	private const string ResourcesConfigName_UI_slide_1 = "UI_slide_1";
	private const string ResourcesConfigName_upgraded_1 = "upgraded_1";
	private const string ResourcesConfigName_UI_Player_Locked = "UI_Player_Locked";
	private const string ResourcesConfigName_UI_Scroll = "UI_Scroll";

	/// <summary>
	/// Name of the scene object whose children hold the pooled AudioSources searched by
	/// QuerySoundPools.
	/// </summary>
	private const string SoundManagerPoolsGameObjectName = "ZZZ_SoundManagerPools";

	/// <summary>
	/// Set by QuerySoundManagerPools during Init and read only by QuerySoundPools.
	/// </summary>
	GameObject soundManagerPools = null;

	/// <summary>
	/// Reference to pooled AudioSource, filled by QuerySoundPools and read by StopSoundEffect; a
	/// loaded effect with no matching pool object has no entry.
	/// </summary>
	Dictionary<SoundEffectReference, AudioSource> soundPools = null;

	/// <summary>
	/// Reference to loaded effect, filled by LoadAudio and read through GetSoundEffect; it holds
	/// only the groups enabled for the current quality setting.
	/// </summary>
	Dictionary<SoundEffectReference, ISoundEffect> effectReferenceDict = null;

	/// <summary>
	/// Loaded effect to the resource name it was fetched with, kept so QuerySoundPools can find the
	/// pool object named after each effect.
	/// </summary>
	Dictionary<ISoundEffect, string> iSoundEffectLoadDetails = null;

    /// <summary>
    /// Bounds in seconds for the random wait before ball and strike calls; UnityEngine.Random.Range
    /// with floats can return any value from 0.2 to 0.6.
    /// </summary>
    const float MIN_BALL_STRIKE_UMP_DELAY = 0.2f;
    const float MAX_BALL_STRIKE_UMP_DELAY = 0.6f;
	/// <summary>
	/// Delays in seconds made public on the class; none of the methods below read them.
	/// </summary>
	public const float CROWD_BALL_STRIKE_DELAY = 0.2f;
	public const float CROWD_BALL_LANDS_DELAY = 0.05f;
	public const float CROWD_BALL_CAUGHT_DELAY = 0.05f;
	public const float CROWD_OUT_DELAY = 0.05f;
	public const float CROWD_SAFE_DELAY = 0.4f;
	public const float CROWD_END_OF_INNING_DELAY = 0.5f;
	public const float CROWD_END_OF_PLAY_DELAY = 0.1f;
	public const float CROWD_ERROR_DELAY = 0.25f;
	public const float CROWD_BALL_HIT_DELAY = 0.15f;
	public const float CROWD_MISC_SHORT_DELAY = 0.1f;
	/// <summary>
	/// Bounds for the random wait before a post-play stinger sounds, used by both stinger methods.
	/// </summary>
	public const float MIN_STINGER_DELAY = 0.25f;
	public const float MAX_STINGER_DELAY = 0.5f;
	public const float CROWD_BALL_GETS_THROUGH_INFIELD_ON_GROUND_DELAY = 1.1f;
    /// <summary>
    /// Foul, safe/out and announcer delays each pick a random wait from their own MIN to MAX range,
    /// all in seconds.
    /// </summary>
    const float MIN_FOUL_UMP_DELAY = 0.1f;
    const float MAX_FOUL_UMP_DELAY = 0.4f;
    const float MIN_SAFE_OUT_UMP_DELAY = 0.1f;
    const float MAX_SAFE_OUT_UMP_DELAY = 0.4f;
    const float MIN_ANNOUNCER_DELAY = 0.2f;
    const float MAX_ANNOUNCER_DELAY = 0.6f;
	/// <summary>
	/// A fixed wait, not random, used only by
	/// PlayAnnouncerItsAHitAfterDelayForGrounderToGetThroughInfield.
	/// </summary>
	const float GROUNDER_GET_THROUGH_INFIELD_DELAY = 1.25f;

	/// <summary>
	/// Direct handles to the same objects held in effectReferenceDict. The typed Play methods use
	/// these instead of the lookup, so a field that was not loaded makes its method throw unless
	/// the method checks its group flag first.
	/// </summary>
	ISoundEffect batSwingEffect;
	ISoundEffect ballHitGreatEffect;
	ISoundEffect ballHitDecentEffect;
	ISoundEffect ballHitPoorlyEffect;
	ISoundEffect ballBounceGround;
	ISoundEffect ballBounceWall;
	ISoundEffect ballBounceFoulpole;
	ISoundEffect ballCaughtByFielder;
	ISoundEffect ballCaughtByCatcher;
	ISoundEffect playerSlide;

	ISoundEffect announcerSingle;
	ISoundEffect announcerSingle2;
	ISoundEffect announcerDouble;
	ISoundEffect announcerTriple;
	ISoundEffect announcerHomeRun;
	ISoundEffect announcerHomeRun2;
	ISoundEffect announcerDoublePlay;
	ISoundEffect announcerError;
	ISoundEffect announcerOneRunScores;
	ISoundEffect announcerTwoRunsScore;
	ISoundEffect announcerThreeRunsScore;
	ISoundEffect announcerThatsTheInning;
	ISoundEffect announcerEasyInning;
	ISoundEffect announcerThatsTheGame;
	ISoundEffect announcerTheRunnerGoes;
	ISoundEffect announcerWildPitch;
	ISoundEffect announcerHeGetsBack;
	ISoundEffect announcerWhatAPlay;
	ISoundEffect announcerGrandSlam;
	ISoundEffect announcerItsAHit;
	ISoundEffect announcerOhMy;
	ISoundEffect announcerEasyPlay;

	ISoundEffect umpPlayBall;
	ISoundEffect umpBallOne;
	ISoundEffect umpBallTwo;
	ISoundEffect umpBallThree;
	ISoundEffect umpBallFour;
	ISoundEffect umpFoul;
	ISoundEffect umpStrike;
	ISoundEffect umpStrike2;
	ISoundEffect umpStrikeTwo;
	ISoundEffect umpStrikeThree;
	ISoundEffect umpOut;
	ISoundEffect umpSafe;
	ISoundEffect umpHesOut;

	ISoundEffect rallyStart1;
	ISoundEffect rallyStart2;
	ISoundEffect rallyStart3;
	ISoundEffect rallyStart4;
	ISoundEffect rallyStart5;
	ISoundEffect rallyStart6;
	ISoundEffect rallyStart7;
	ISoundEffect rallyStart8;
	ISoundEffect rallyGoing1;
	ISoundEffect rallyGoing2;
	ISoundEffect rallyGoing3;
	ISoundEffect rallyGoing4;
	ISoundEffect rallyGoing5;
	ISoundEffect rallyGoing6;
	ISoundEffect rallyGoing7;

	ISoundEffect stingerLong1;
	ISoundEffect stingerLong2;
	ISoundEffect stingerLong3;
	ISoundEffect stingerLong4;
	ISoundEffect stingerLong5;
	ISoundEffect stingerShort1;
	ISoundEffect stingerShort2;
	ISoundEffect stingerShort3;
	ISoundEffect stingerShort4;

	ISoundEffect uiClick;
	ISoundEffect uiCurrencyPurchased;
	ISoundEffect uiStinger;
	ISoundEffect uiSlide;
	ISoundEffect uiUpgrade;
	ISoundEffect uiPlayerLocked;
	ISoundEffect uiScroll;


	bool bIsInitialized = false;      //true once sounds have been loaded and the sound pools queried

	/// <summary>
	/// Set by QualitySettingsConfig during Init; the initial true values are replaced before any
	/// loading happens.
	/// </summary>
	bool bUseVoiceOvers = true;       
	bool bUseRallyCheers = true;      
	bool bUsePostPlayStingers = true; 
	/// <summary>
	/// Start at -1, a value no random pick can equal, so the first stinger of each length is never
	/// shifted.
	/// </summary>
	int iShortStingerLast = -1;      //keep track of the last short stinger used, to avoid playing the same one twice in a row
	int iLongStingerLast = -1;       //keep track of the last long stinger used, to avoid playing the same one twice in a row

	/// <summary>
	/// The field initializer runs when the instance is constructed, so AppManager.Instance and its
	/// StorageManager must exist by then. Because of it, no stinger plays in the first ten seconds
	/// after construction.
	/// </summary>
	DateTime dateTimeMusicStingerLastPlayed = AppManager.Instance.StorageManager.CurrentDateTime();  //start with creation time

	/// <summary>
	/// Start at -1 so the first rally pick is taken as drawn.
	/// </summary>
	int iLastRallyStartNumber = -1;     //keep track of the last number used, to avoid playing the same one twice in a row
	int iLastRallyGoingNumber = -1;     //keep track of the last number used, to avoid playing the same one twice in a row

	/// <summary>
	/// True from StartBackgroundCrowd until the cleanup method; Update only ramps and
	/// CrowdCurrentVolume only reports a volume while it is set.
	/// </summary>
	bool bBackgroundCrowdPlaying = false;
	const float SLOW_CROWD_RAMP_UP_SPEED_PER_SECOND = 0.125f;
    const float FAST_CROWD_RAMP_UP_SPEED_PER_SECOND = 1f;
	/// <summary>
	/// The ramp state: whether a ramp is pending, the 0 to 1 target and which speed Update should
	/// use. It is written by SetBackgroundCrowdVolumeGradual and cleared by Update once the target
	/// is reached.
	/// </summary>
	bool bGradualChangeToBackgroundCrowdVolume = false;
	float fDesiredBackgroundCrowdVolume = 0.0f;
	bool bFastRampUpBackgroundCrowdVolume = false;

	/// <summary>
	/// One queued sound: the effect, its position, and the seconds left before Update plays it. The
	/// class is mutable so Update can subtract each frame's time from the entry in place.
	/// </summary>
	class DelayedSoundEffect {
		public ISoundEffect sound;
		public float fTimeRemaining;
		public Vector3 v3Loc;
	}

	/// <summary>
	/// Created on first use by PlayDelayedSoundEffect, drained by Update as entries fire and
	/// emptied by the cleanup method.
	/// </summary>
	List<DelayedSoundEffect> listDelayedSoundEffects = null;

	/// <summary>
	/// Queues an effect to be played after fDelay seconds by Update. A null effect is ignored,
	/// which makes delayed umpire and announcer calls quietly do nothing if their effect was not
	/// loaded. A delay of zero or less plays on the next Update.
	/// </summary>
	void PlayDelayedSoundEffect(ISoundEffect soundEffect, Vector3 pos, float fDelay) {
		if (soundEffect != null) { 
			if (listDelayedSoundEffects == null) { 
				listDelayedSoundEffects = new List<DelayedSoundEffect>();
			}
			DelayedSoundEffect delayedSoundEffect = new DelayedSoundEffect();
			delayedSoundEffect.sound = soundEffect;
			delayedSoundEffect.v3Loc = pos;
			delayedSoundEffect.fTimeRemaining = fDelay;
			listDelayedSoundEffects.Add(delayedSoundEffect);
		}
	}


	//********************************************************
	//Publicly-facing methods:
	//********************************************************

	//Bat swings at pitch, pitch is thrown
	public void PlayPitchThrown(Vector3 pos) {
		// Plays the bat swing directly from its field, with no quality flag, since that effect
		// loads in the required group.
		batSwingEffect.Play(pos);
	}

	//Bat hits ball:
	public void PlayHitBall(Vector3 pos, 
		bool bBallHitVeryWell = false, bool bBallHitVeryPoorly = false)
	{
		// The first flag wins, so passing both true plays the great-hit sound; passing neither
		// plays the decent one.
		if (bBallHitVeryWell) {
            ballHitGreatEffect.Play(pos);
        } else if (bBallHitVeryPoorly) {
            ballHitPoorlyEffect.Play(pos);
        } else {
            ballHitDecentEffect.Play(pos);
        }
	}

	//Ball bounces on ground
	public void PlayBallBounceGround(Vector3 pos) {
		ballBounceGround.Play(pos);
	}

	//Ball bounces on wall
	public void PlayBallBounceWall(Vector3 pos) {
		ballBounceWall.Play(pos);
	}

//	//Ball bounces on protective foulpole
	public void PlayBallBounceFoulpole(Vector3 pos) {
		ballBounceFoulpole.Play(pos);
	}

//	//Ball caught by fielder: 
	public void PlayBallCaughtByCatcher(Vector3 pos) {
		ballCaughtByCatcher.Play(pos);
	}

	public void PlayBallCaughtByFielder(Vector3 pos) {
		ballCaughtByFielder.Play(pos);
	}

//	//Player slides into base
	public void PlayPlayerSlide(Vector3 pos) {
		playerSlide.Play(pos);
	}

//	//Announcer singles, doubles, triples, home run 
	public void PlayAnnouncerSingle(Vector3 pos) {
		// Random.Range(0f, 1f) is compared against 0.7, so about 70% of calls play the single line
		// and the rest the base-hit line.
		if (bUseVoiceOvers) {         //"Single!",  "Base Hit!"
			float f = UnityEngine.Random.Range(0.0f, 1.0f);
			if (f < 0.7f) {
				announcerSingle.Play(pos);
			} else {
				announcerSingle2.Play(pos);
			}
		}
	}
	public void PlayAnnouncerDouble(Vector3 pos) {
		if (bUseVoiceOvers) {         //"Double!"
			announcerDouble.Play(pos);
		}
	}
	public void PlayAnnouncerTriple(Vector3 pos) {
		if (bUseVoiceOvers) {       //"Triple!"
			announcerTriple.Play(pos);
		}
	}
	public void PlayAnnouncerHomeRun(Vector3 pos) {
		if (bUseVoiceOvers) {          //"Home Run!",  "It's Outta Here!"
			float f = UnityEngine.Random.Range(0.0f, 1.0f);
			if (f < 0.8f) {
				announcerHomeRun.Play(pos);   //Home Run:80% 
			} else {
				announcerHomeRun2.Play(pos);  //It's Outta Here:  20%
			}
		}
	}

//	//"Double play!"
	public void PlayAnnouncerDoublePlay(Vector3 pos) {
		if (bUseVoiceOvers) {
			announcerDoublePlay.Play(pos);
		}
	}
//	//"Error!"
	public void PlayAnnouncerError(Vector3 pos) {
		if (bUseVoiceOvers) {
			announcerError.Play(pos);
		}
	}

//	//Static scoring announcements
//	//One run scores
	public void PlayAnnouncerOneRunScores(Vector3 pos) {
		if (bUseVoiceOvers) {
			announcerOneRunScores.Play(pos);
		}
	}
	public void PlayAnnouncerTwoRunsScore(Vector3 pos) {
		if (bUseVoiceOvers) {
			announcerTwoRunsScore.Play(pos);
		}
	}
	public void PlayAnnouncerThreeRunsScore(Vector3 pos) {
		if (bUseVoiceOvers) {
			announcerThreeRunsScore.Play(pos);
		}
	}

//	//Static non-scoring announcements
//	//"That's the Inning"
	public void PlayAnnouncerThatsTheInning(bool bEasyInning, Vector3 pos) {
		// Without bEasyInning the standard line plays. With it, roughly half the calls play the
		// easy-inning line, since f must also be under 0.5.
		if (bUseVoiceOvers) {
			float f = UnityEngine.Random.Range(0.0f, 1.0f);
			if (bEasyInning && f < 0.5f) {
				announcerEasyInning.Play(pos);
			} else {
				announcerThatsTheInning.Play(pos);
			}
		}
	}
//	//That's the Game!
	public void PlayAnnouncerThatsTheGame(Vector3 pos) {
		if (bUseVoiceOvers) {
			announcerThatsTheGame.Play(pos);
		}
	}

//	//A Rally Cheer, when the crowd gets hyped up
//		//Assumes the crowd planned to do a rally cheer
//		//But could also be used as some sort of semi-reward
	public void PlayRallyStart(Vector3 pos, bool bNoSillyOnes) {
		// Picks one of the rally-start cheers at random, shifting the pick by one when it equals
		// the last one used so the same cheer never plays twice in a row. The chosen index is
		// stored for the next call.
		if (bUseRallyCheers) {
		int i;
			if (bNoSillyOnes) {
				// The int overload of Random.Range excludes its upper bound, so this yields 0 to 5
				// and the later Range(0, 9) yields 0 to 8. A repeat is bumped up by one and
				// wrapped: with the last pick 5, drawing 5 gives 6, which wraps to 0.
				i = UnityEngine.Random.Range(0, 6);   //Silly ones are actually 6, 7, and 8
				// If the previous pick was 6, 7 or 8 from a call without bNoSillyOnes, it cannot
				// equal a 0 to 5 draw here, so no shift happens.
				if (i == iLastRallyStartNumber) {
					i = i + 1;
					if (i > 5) {
						i = 0;
					}
				}
			} else {
				i = UnityEngine.Random.Range(0, 9);
				if (i == iLastRallyStartNumber) {
					i = i + 1;
					if (i > 8) {
						i = 0;
					}
				}
			}
			switch(i) {
				case 0:
					rallyStart1.Play(pos);
					break;
				case 1:
					rallyStart2.Play(pos);
					break;
				case 2:
					rallyStart3.Play(pos);
					break;
				case 3:
					rallyStart4.Play(pos);
					break;
				case 4:
					rallyStart5.Play(pos);
					break;
				// Index 5 plays rallyGoing4, the OrganPattern8 cheer, rather than a rallyStart
				// field. As a result rallyStart6 to rallyStart8 play only for indices 6 to 8,
				// which this method reaches only when bNoSillyOnes is false.
				case 5:
				rallyGoing4.Play(pos);
					break;
				case 6:
					rallyStart6.Play(pos);
					break;
				case 7:
					rallyStart7.Play(pos);
					break;
				case 8:
					rallyStart8.Play(pos);
					break;
				default:
					break;
			}
			// Stored after the switch so the next call compares against the index actually used,
			// including a wrapped one.
			iLastRallyStartNumber = i;
		}
	}

//	//Crowd Rally   "OrganPatternX",  "TrumpetPatternX"
//		//Assume that a PostPlay hype cheering is already in process 
//		//But could also be used as some sort of semi-reward
	public void PlayRallyGoing(Vector3 pos) {
		if (bUseRallyCheers) {
			// Seven going cheers map to indices 0 to 6; the same bump-and-wrap rule as
			// PlayRallyStart prevents an immediate repeat, with 6 wrapping to 0.
			int i = UnityEngine.Random.Range(0, 7);
			if (i == iLastRallyGoingNumber) {
				i = i + 1;
				if (i > 6) {
					i = 0;
				}
			}
			switch(i) {
				case 0:
					rallyGoing1.Play(pos);
					break;
				case 1:
					rallyGoing2.Play(pos);
					break;
				case 2:
					rallyGoing3.Play(pos);
					break;
				case 3:
					rallyGoing4.Play(pos);
					break;
				case 4:
					rallyGoing5.Play(pos);
					break;
				case 5:
					rallyGoing6.Play(pos);
					break;
				case 6:
					rallyGoing7.Play(pos);
					break;
				default:
					break;
			}
			iLastRallyGoingNumber = i;
		}
	}		

//	//PostPlay crowd trumpet/drum change near play-end
	public void PlayShortPostPlayStinger(Vector3 pos) {
		// The pos argument is not used. The stinger is queued at Vector3.zero after a random 0.25
		// to 0.5 s wait.
		if (bUsePostPlayStingers) { 
			//General musical post-play stingers never play within 10 seconds of any other
			//	general musical post-play stinger
			//check a limiter timer here, and make sure it has been more than 10 seconds since last music stinger
			bool bPlayMusicStinger = false;
			// The ten-second gate shares dateTimeMusicStingerLastPlayed with
			// PlayLongPostPlayStinger, so a short stinger also blocks a long one and the reverse.
			// The time is taken from the StorageManager clock, and a call inside the window is
			// dropped rather than queued.
			if (AppManager.Instance.StorageManager.CurrentDateTime() - dateTimeMusicStingerLastPlayed > TimeSpan.FromSeconds (10)) {
				dateTimeMusicStingerLastPlayed = AppManager.Instance.StorageManager.CurrentDateTime();
				bPlayMusicStinger = true;
			}
			if (bPlayMusicStinger) { 
				// Range(0, 4) gives 0 to 3; a repeat of the last short stinger is bumped by one,
				// with 3 wrapping to 0, and the final index picks stingerShort1 to stingerShort4
				// in order.
				int i = UnityEngine.Random.Range(0, 4);
				if (i == iShortStingerLast) {
					i = i + 1;
					if (i > 3) { i = 0; }
				}
				iShortStingerLast = i;
				ISoundEffect soundEffect;
				if (i == 0) {
					soundEffect = stingerShort1;
				} else if (i == 1) {
					soundEffect = stingerShort2;
				} else if (i == 2) {
					soundEffect = stingerShort3;
				} else { 
					soundEffect = stingerShort4;
				}
				float fDelay = UnityEngine.Random.Range(MIN_STINGER_DELAY, MAX_STINGER_DELAY);
				PlayDelayedSoundEffect(soundEffect, Vector3.zero, fDelay);     //Play sounds with a momentary delay, so it's not on top of ball-in-glove sound
			}
		}
	}
//	//PostPlay crowd trumpet/drum change near play-end
	public void PlayLongPostPlayStinger(Vector3 pos) {
		// Same gate and delay as the short version, drawing from the five long stingers. Its
		// last-used index is kept separately from the short one.
		if (bUsePostPlayStingers) { 
			//General musical post-play stingers never play within 10 seconds of any other
			//	general musical post-play stinger
			//check a limiter timer here, and make sure it has been more than 10 seconds since last music stinger
			bool bPlayMusicStinger = false;
			if (AppManager.Instance.StorageManager.CurrentDateTime() - dateTimeMusicStingerLastPlayed > TimeSpan.FromSeconds (10)) {
				dateTimeMusicStingerLastPlayed = AppManager.Instance.StorageManager.CurrentDateTime();
				bPlayMusicStinger = true;
			}
			if (bPlayMusicStinger) { 
				// Range(0, 5) gives 0 to 4; a repeat is bumped, with 4 wrapping to 0. For example,
				// with the last pick 2, drawing 2 selects index 3, stingerLong4.
				int i = UnityEngine.Random.Range(0, 5);
				if (i == iLongStingerLast) {
					i = i + 1;
					if (i > 4) { i = 0; }
				}
				iLongStingerLast = i;
				ISoundEffect soundEffect;
				if (i == 0) {
					soundEffect = stingerLong1;
				} else if (i == 1) {
					soundEffect = stingerLong2;
				} else if (i == 2) {
					soundEffect = stingerLong3;
				} else if (i == 3) {
					soundEffect = stingerLong4;
				} else { 
					soundEffect = stingerLong5;
				}
				float fDelay = UnityEngine.Random.Range(MIN_STINGER_DELAY, MAX_STINGER_DELAY);
				PlayDelayedSoundEffect(soundEffect, Vector3.zero, fDelay);
			}
		}
	}

	//Umpire Calls:   Ball
	public void PlayUmpPlayBall(Vector3 pos) {
		if (bUseVoiceOvers) {   //umpPlayBall
			umpPlayBall.Play(pos);
		}
	}

	/// <summary>
	/// Maps the ball count to its call: 1 to 4 pick the matching umpire line. Any other count
	/// leaves soundEffect null, so nothing is queued. The call plays after a random 0.2 to 0.6 s
	/// wait.
	/// </summary>
	public void PlayUmpBallAfterBriefDelay(int iBalls, Vector3 pos) {
		if (bUseVoiceOvers) { 
			ISoundEffect soundEffect = null;
			if (iBalls == 1) { 
				soundEffect = umpBallOne;
			} else if (iBalls == 2) { 
				soundEffect = umpBallTwo;
			} else if (iBalls == 3) { 
				soundEffect = umpBallThree;
			} else if (iBalls == 4) { 
				soundEffect = umpBallFour;
			}
			if (soundEffect != null) {
				float fBriefDelay = UnityEngine.Random.Range(MIN_BALL_STRIKE_UMP_DELAY, MAX_BALL_STRIKE_UMP_DELAY);
				PlayDelayedSoundEffect(soundEffect, pos, fBriefDelay); 
			}
		}
	}

	//Umpire Calls:   Strike
	public void PlayUmpStrikeAfterBriefDelay(int iStrikes, Vector3 pos) {
		if (bUseVoiceOvers) {
			ISoundEffect soundEffect = null;
			// One random draw serves both the one- and two-strike cases: under 0.75 gives the
			// usual call, otherwise the alternate umpStrike2. Strike three has no alternate, and
			// counts other than 1 to 3 queue nothing.
			float f = UnityEngine.Random.Range(0.0f, 1.0f);
			if (iStrikes == 1) {
				if (f < 0.75f) {
					soundEffect = umpStrike;
				} else {
					soundEffect = umpStrike2;
				}
			} else if (iStrikes == 2) { 
				if (f < 0.75f) {
					soundEffect = umpStrikeTwo;
				} else {
					soundEffect = umpStrike2;
				}
			} else if (iStrikes == 3) { 
				soundEffect = umpStrikeThree;
			}
			if (soundEffect != null) {
				float fBriefDelay = UnityEngine.Random.Range(MIN_BALL_STRIKE_UMP_DELAY, MAX_BALL_STRIKE_UMP_DELAY);
				PlayDelayedSoundEffect(soundEffect, pos, fBriefDelay); 
			}
		}
	}
	//Umpire Calls:   Foul
	public void PlayUmpFoulAfterBriefDelay(Vector3 pos) {
		// Foul, out, he's-out and safe calls each queue their effect after a random 0.1 to 0.4 s
		// wait; the position passed in is kept with the queued entry.
		if (bUseVoiceOvers) {
			float fBriefDelay = UnityEngine.Random.Range(MIN_FOUL_UMP_DELAY, MAX_FOUL_UMP_DELAY);
			PlayDelayedSoundEffect(umpFoul, pos, fBriefDelay); 
		}
	}

	//Umpire Calls:   Out
	public void PlayUmpOutAfterBriefDelay(Vector3 pos) {
		if (bUseVoiceOvers) {
			float fBriefDelay = UnityEngine.Random.Range(MIN_SAFE_OUT_UMP_DELAY, MAX_SAFE_OUT_UMP_DELAY);
			PlayDelayedSoundEffect(umpOut, pos, fBriefDelay); 
		}
	}

	//Umpire Calls:   Hesout
	public void PlayUmpHesOutAfterBriefDelay(Vector3 pos) {
		if (bUseVoiceOvers) {			
			float fBriefDelay = UnityEngine.Random.Range(MIN_SAFE_OUT_UMP_DELAY, MAX_SAFE_OUT_UMP_DELAY);
			PlayDelayedSoundEffect(umpHesOut, pos, fBriefDelay); 
		}
	}

	//Umpire Calls:   Safe
	public void PlayUmpSafeAfterBriefDelay(Vector3 pos) {
		if (bUseVoiceOvers) {
			float fBriefDelay = UnityEngine.Random.Range(MIN_SAFE_OUT_UMP_DELAY, MAX_SAFE_OUT_UMP_DELAY);
			PlayDelayedSoundEffect(umpSafe, pos, fBriefDelay); 
		}
	}

//	//Announcer Calls:   "The Runner Goes!"
//	//These functions are used to apply a 0.2-0.6 sec delay for the announcer, when announcer
//	//should be initiated after the ball has left bat
	public void PlayAnnouncerTheRunnerGoesAfterBriefDelay(Vector3 pos) {
		if (bUseVoiceOvers) {
			// Announcer lines use the 0.2 to 0.6 s announcer range, so they start a moment after
			// the event that triggered them.
			float fBriefDelay = UnityEngine.Random.Range(MIN_ANNOUNCER_DELAY, MAX_ANNOUNCER_DELAY);
			PlayDelayedSoundEffect(announcerTheRunnerGoes, pos, fBriefDelay); 
		}
	}

    //Announcer Calls:   "Wild Pitch!" 
	public void PlayAnnouncerWildPitchAfterBriefDelay(Vector3 pos) {
		if (bUseVoiceOvers) {
			float fBriefDelay = UnityEngine.Random.Range(MIN_ANNOUNCER_DELAY, MAX_ANNOUNCER_DELAY);
			PlayDelayedSoundEffect(announcerWildPitch, pos, fBriefDelay);
		}
	}

//	//Announcer Calls:   "He gets back to the bag!" 
	public void PlayAnnouncerHeGetsBackAfterBriefDelay(Vector3 pos) {
		if (bUseVoiceOvers) {
			float fBriefDelay = UnityEngine.Random.Range(MIN_ANNOUNCER_DELAY, MAX_ANNOUNCER_DELAY);
			PlayDelayedSoundEffect(announcerHeGetsBack, pos, fBriefDelay);
		}
	}

//	//Announcer Call:   "It's a hit!"
//	//These functions are used to apply a 0.2-0.6 sec delay for the announcer, when announcer
//	//should not be initiated at the beginning of the ball traveling
//		//and there's also a different delay, for when the ball gets by the infielder (but won't go into the outfield) on groundball outs
	public void PlayAnnouncerItsAHitAfterBriefDelay(Vector3 pos) {
		if (bUseVoiceOvers) {
			float fBriefDelay = UnityEngine.Random.Range(MIN_ANNOUNCER_DELAY, MAX_ANNOUNCER_DELAY);
			PlayDelayedSoundEffect(announcerItsAHit, pos, fBriefDelay);
		}
	}

	public void PlayAnnouncerItsAHitAfterDelayForGrounderToGetThroughInfield(Vector3 pos) {
		if (bUseVoiceOvers) {
			// Uses the fixed 1.25 s wait instead of a random one, giving a grounder time to pass
			// the infield before the hit is called.
			PlayDelayedSoundEffect(announcerItsAHit, pos, GROUNDER_GET_THROUGH_INFIELD_DELAY);
		}
	}

//	//Announcer Calls:   "Grand Slam!"
	public void PlayAnnouncerGrandSlam(Vector3 pos) {
		if (bUseVoiceOvers) { 			
			announcerGrandSlam.Play(pos);
		}
	}

//	//Announcer Calls:   "Oh my!"
//	//These functions are used to apply a delay for the announcer, when announcer
//	//should happen after, and not initiated at the beginning of the ball traveling
	public void PlayAnnouncerOhMy(Vector3 pos, bool bUseDelay) {
		if (bUseVoiceOvers) {
			// With bUseDelay the line is queued with the announcer delay; without it the line
			// plays at once on this frame.
			if (bUseDelay) { 			
				float fBriefDelay = UnityEngine.Random.Range(MIN_ANNOUNCER_DELAY, MAX_ANNOUNCER_DELAY);
				PlayDelayedSoundEffect(announcerOhMy, pos, fBriefDelay);
			} else {
				announcerOhMy.Play(pos);
			}
		}
	}

	public void PlayAnnouncerWhatAPlay(Vector3 pos) {
		if (bUseVoiceOvers) {
			announcerWhatAPlay.Play(pos);
		}
	}

//	//Announcer Calls:   "Easy Play!"
	public void PlayAnnouncerEasyPlayAfterBriefDelay(Vector3 pos) {
		if (bUseVoiceOvers) {
			float fBriefDelay = UnityEngine.Random.Range(MIN_ANNOUNCER_DELAY, MAX_ANNOUNCER_DELAY);
			PlayDelayedSoundEffect(announcerEasyPlay, pos, fBriefDelay);
		}
	}

	//publicly facing UI sounds

	public void PlayUIClick() {
		// UI sounds are all played at Vector3.zero, whatever the camera or menu position.
		uiClick.Play(Vector3.zero);
	}

	public void PlayUICurrencyPurchased() {
		uiCurrencyPurchased.Play(Vector3.zero);
	}

	public void PlayUIStinger() {
		uiStinger.Play(Vector3.zero);
	}

	public void PlayUISlide() {
		uiSlide.Play(Vector3.zero);
	}

	public void PlayUIUpgrade() {
		uiUpgrade.Play(Vector3.zero);
	}

	public void PlayUIPlayerLocked() {
		uiPlayerLocked.Play(Vector3.zero);
	}

	public void PlayUIScroll() {
		uiScroll.Play(Vector3.zero);
	}

	//crowd noise that plays under most gameplay--------------------------------------------

	public void StartBackgroundCrowd(float fVolume) {
		// Clamps the requested crowd volume to the 0 to 1 range before it is used for the start
		// and for the ramp target.
		if (fVolume > 1f) { 
			fVolume = 1f;
		} else if (fVolume < 0f) { 
			fVolume = 0f;
		}

		//Rule:   Never play crowd audio if sound is turned off
		if (!bBackgroundCrowdPlaying) {
			// The stored sound preference is compared with Convert.ToInt32(true), which is 1. Any
			// other stored value, including 0 or a missing key, leaves the crowd silent and
			// bBackgroundCrowdPlaying false.
			if (PlayerPrefs.GetInt("sound") == Convert.ToInt32(true)) { 
				GameplayManager.Instance.AudioBackgroundCrowd.volume = fVolume;
				// PlayAudioSource is given a volume of 0, which SetAudioSourceVolumeImmediate
				// raises to its 0.1 minimum. The crowd therefore starts at 0.1, and the gradual
				// call below ramps it toward fVolume at the slow rate; a target of 0.5 takes about
				// 3.2 s.
				PlayAudioSource(GameplayManager.Instance.AudioBackgroundCrowd, 0, 0f);   
				bBackgroundCrowdPlaying = true;
			}
		}
		// Runs even when the crowd is already playing, so calling StartBackgroundCrowd again just
		// retargets the volume with a slow ramp.
		SetBackgroundCrowdVolumeGradual(fVolume, false);
	}

	/// <summary>
	/// Plays any AudioSource only when the sound preference is 1. The volume is set first, clamped
	/// to 0.1 to 1. A nonzero fDelay goes through AudioSource.PlayDelayed, which waits that many
	/// seconds, and zero plays immediately.
	/// </summary>
	public void PlayAudioSource(AudioSource source, float fDelay=0, float fVolume=1f) {
		if (PlayerPrefs.GetInt("sound") == Convert.ToInt32(true)) { 
			SetAudioSourceVolumeImmediate(source, fVolume);
			if (fDelay != 0) { 
				source.PlayDelayed(fDelay);
			} else { 
				source.Play();
			}
		}
	}

	/// <summary>
	/// Clamps to 0.1 to 1 rather than 0 to 1, so this path can never make a source fully silent; a
	/// request of 0 becomes 0.1.
	/// </summary>
	void SetAudioSourceVolumeImmediate(AudioSource source, float fVolume) {
		if (fVolume > 1f) { 
			fVolume = 1f;
		} else if (fVolume < 0.1f) {
			fVolume = 0.1f;
		}
		source.volume = fVolume;
	}

	/// <summary>
	/// Records a ramp target for Update and does not change the volume itself. The target is
	/// clamped to 0 to 1. If the source is already at exactly that volume, no new ramp is set up.
	/// </summary>
	public void SetBackgroundCrowdVolumeGradual(float fVolume, bool bFastRampUp) {
		if (fVolume > 1f) { 
			fVolume = 1f;
		} else if (fVolume < 0f) { 
			fVolume = 0f;
		}

		if (fVolume != GameplayManager.Instance.AudioBackgroundCrowd.volume) {
			bGradualChangeToBackgroundCrowdVolume = true;
			fDesiredBackgroundCrowdVolume = fVolume;
			bFastRampUpBackgroundCrowdVolume = bFastRampUp;
		}
	}

	/// <summary>
	/// Reports 0 whenever the crowd was never started or has been stopped, regardless of the
	/// AudioSource's stored volume.
	/// </summary>
	public float CrowdCurrentVolume() {
		if (bBackgroundCrowdPlaying) { 
			return GameplayManager.Instance.AudioBackgroundCrowd.volume;
		} else { 
			return 0.0f;
		}
	}

	public void CleanUpCrowdAndDelayedSoundEffectsWhenGoingFromGameToMenus() {
		//Rule:   Any time that we are going from a game play state
		//	back to a UI state, kill everything in the delayed message queue, and
		//	stop all crowd audio
		if (GameplayManager.Instance) {
			// Stops the background crowd and each cheer, boo, groan and surprise source on the
			// GameplayManager. Clearing bBackgroundCrowdPlaying also stops Update's ramp and makes
			// the next StartBackgroundCrowd start the source again.
			GameplayManager.Instance.AudioBackgroundCrowd.Stop();
			bBackgroundCrowdPlaying = false;
			GameplayManager.Instance.AudioCrowdBigCheer.Stop();
			GameplayManager.Instance.AudioCrowdMediumCheer.Stop();
			GameplayManager.Instance.AudioCrowdSmallCheer.Stop();
			GameplayManager.Instance.AudioCrowdBoo.Stop();
			GameplayManager.Instance.AudioCrowdGroan.Stop();
			GameplayManager.Instance.AudioCrowdSurprise.Stop();
		}
		// Every queued entry is removed, so delayed umpire, announcer and stinger sounds that have
		// not fired yet are discarded instead of playing in the menus.
		if (listDelayedSoundEffects != null) { 
			int i;
			int iCountListDelayedSoundEffects = listDelayedSoundEffects.Count;
			// Removes from the end backward, the same pattern Update uses, so shrinking the list
			// never skips an entry.
			for (i = iCountListDelayedSoundEffects - 1; i >= 0; i--) { 
				DelayedSoundEffect delayedSoundEffect = listDelayedSoundEffects[i];
				listDelayedSoundEffects.Remove(delayedSoundEffect);
			}
		}
	}

	//When quitting the app using the quit button (at all, not just when actually quitting, but when hitting the quit button)
	public void StopAllNonUnitySoundEffects() {
	}
}
