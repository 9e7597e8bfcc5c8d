/*
 * The game's scenes that keep their own records: None for records of the whole game, then the four
 * modes. A mode's scene is named "Scene_" and its type.
 */
public enum SceneType
{
    None,
    Game_TippingScaleSurvival,
    Game_TippingScaleTimer,
    Game_Swipe,
    Game_Measurement,
}
