/*
 * Screen view adding no behaviour beyond its ScreenViewPath attribute.
 */
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.screens;

namespace Assets.Main.src.app.loadGame
{
	[ScreenViewPath("LoadGame/LoadGameLoading")] 
	public class LoadGameLoading : ScreenView
	{
	}
}
