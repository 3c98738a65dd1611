/// <summary>
/// Named states, colours, animations, GUI event kinds and achievements shared by the game's
/// scripts. Several of them serve as array indices, switch cases or string keys, so their order and
/// names carry meaning.
/// </summary>
public enum eApplicationState { Logo, MainMenu, ShowLevel, Playing, Paused, Spotted, LevelCompleted, Credits, Loading, ConfigDevice }

/// <summary>
/// None is -1 so that Green through White count from 0. In this order they index ColoredObject's
/// colour table: green, blue, yellow, red, white.
/// </summary>
public enum eColor { None = -1, Green, Blue, Yellow, Red, White }

public enum eFadeType { FadeIn, FadeOut, Custom }

public enum eCinematic { SpottedCameras, SpottedRobot, SpottedFish, SpottedRat, SpottedMouse, SpottedFly }

public enum ePlayerState { Normal, ToHideInBox, HiddenInBox, ToNormal, MovingObject, HiddenBoxAndMoving }

public enum ePlayerAnimations { Idle, Didle, Moving, PushIdle, JumpIn, JumpOut, Win, Lose, LoseUp }

public enum ePlayerAdditiveAnimations { None = 0, ChangeColor, Eat }

public enum eBoxAnimations { Idle, IdleOpened, RunIn, JumpIn, JumpOut }

public enum eBoxAdditiveAnimations { None = 0, Eat }

public enum eGUIEventType { ChangeElementAuto, ChangeSelected, ChangeSelectedParent, ChangeSelectedParent2, DoGameEvent }

public enum eGUIEventSound { None, Change, Accept, Cancel, Special }

public enum eGUIEventActivator { Touched, Untouched, AnyDirection, Right, Left, Up, Down, Green, Blue, Red, Previous, Next, AnyColorButton }

public enum eButtonHelper { Green, Blue, Yellow, Red, LB, RB }

/// <summary>
/// These name the keys SpyChameleonProfile binds to the four colour buttons and the bumpers:
/// Return, Escape, 9, 0, K and L.
/// </summary>
public enum eKeyHelper { Return, Escape, Number9, Number0, K, L }

public enum eGameEvent { None, ActivateObject, ActivateComponent, PlayAnimation, PlayParticles, AddItem, ActivateCheckpoint, PlaySound, ChangeColor, CallMethod, InstanceObject, CameraRumble, ChangeMaterial }

public enum eTrigger { OnEnter, OnStay, OnExit, Always }

public enum eCondition { HasItem, IsColoured }

public enum eFishState { Normal, Disturbed, ToNormal }

public enum eRatState { Mouse, ToRat, Rat, ToMouse }

/// <summary>
/// CameraPlay.update switches on these. Its setState resets the timer and the start position on
/// each change of state.
/// </summary>
public enum eCameraPlayState { ShowLevel, ToPlayer, Play, Spotted, CreditsEnd }

/// <summary>
/// AchievementManager builds one entry per value in declaration order. It indexes its description
/// table by the value, loads the material "Achievements/" plus the name, and saves under
/// "achievement_" plus the name. Reorder or rename values only together with those.
/// </summary>
public enum eAchievement
{
	CompleteLevels5, CompleteWorld1, CompleteWorld2, CompleteWorld3, CompleteWorld4, CompleteWorld5,
	CompleteMission1, CompleteMission2, CompleteMission3, CompleteMission4, CompleteMission5,
	Ladybugs15, Ladybugs45, Ladybugs75, Flies15, Flies45, Flies75, Time15, Time45, Time75,
	TotalTimeRecord, ChangedColor1000, CaloriesBalance, RGBAgent, FishDisturber,
	Level10NoColor, Level24SpeedCollecter, Level41NoButton, Level50NoColor, Level63NoFlies
}
