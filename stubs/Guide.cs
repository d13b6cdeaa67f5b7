// Stand-in for the Xbox Live Guide of XNA's GamerServices (the Marketplace's trial answer and
// the system overlay), which MonoGame lacks. It answers trial (unpaid); only a test's own call
// may set full mode.
namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        /// <summary>
        /// True until a test sets it; nothing in the game, its start or a setting changes it.
        /// </summary>
        public static bool IsTrialMode { get; internal set; } = true;

        /// <summary>
        /// No system overlay exists here, so it is never shown.
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }
    }
}
