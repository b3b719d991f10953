namespace GhostArena3D
{
    /// <summary>
    /// One line of a MenuScreen.
    /// </summary>
    class MenuEntry
    {
        string text;

        public string Text
        {
            get { return text; }
        }

        public MenuEntry(string text)
        {
            this.text = text;
        }
    }
}
