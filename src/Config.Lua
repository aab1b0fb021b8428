return {
	Title = "TestSteward",
	Author = "Welrerel",
	Version = "0.1",
	FrontendPlugins = { "TestSteward.dll" },
}
