public enum tAlignType {
	None,
	TopLeft,
	Top,
	TopRight,
	Left,
	Center,
	Right,
	BottomLeft,
	Bottom,
	BottomRight,
}

public enum tScreenType {
	ScreenNone,
	ScreenAbout,
	ScreenOptions,
	ScreenQuitToMainMenu,
	ScreenQuitToSystem,
	ScreenGameRestart,
}

public enum tButtonHighlightType {
	Normal,
	Selected,
}

public enum tSoundGUI {
	None,
	ButtonGo,
	ButtonBack,
	ButtonToggle,
	ButtonSlide,
	ButtonAlert,
	ButtonPowerUp,
	ButtonTurnCannon,
	ButtonShoot,
}

public enum tMusicType {
	None,
	MainMenu,
	Credits,
	GameOver,
	InGame01,
}

public enum tCannonType {
	LookTo,				// Lock to a Pos
	TopSlideHard,		// Auto Turning, No Spring, Have Limits at the Top
	TopSlideMagnetic,	// Auto Turning, Spring Back, Have Limits at the Top
}

public enum tPinType {
	Undefined,
	Common,
	Target,
	Multiplier,
	Special,
	Bonus,
}

public enum tPotType {
	NormalPot,
	DoublePot,
	ExtraBallPot,
}
