namespace PirateKings.Assets.Scripts.GUI.TopWoodBar
{
    /// <summary>
    /// One toggle button of the top wood bar, as a content asks for it: its text and whether it starts pressed.
    /// </summary>
    public class TopWoodBarButtonData
    {
        public bool IsPressed { get; set; }

        public string Text { get; set; }
    }
}
