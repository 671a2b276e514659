namespace EyeRIS
{
    /// <summary>
    /// The click-and-touch mode; nothing starts it in this version
    /// </summary>
    public class ClickAndTouch
    {
        /// <summary>
        /// The class keeps no state, so stopping has nothing to undo.
        /// </summary>
        public void Stop()
        {
        }
    }
}
