namespace Mivotor.Common.Controls.ProgressControls
{
    /// <summary>
    ///  Encapsulates information about user response to overwrite file prompt
    /// </summary>
    public class OverwriteFileResult
    {
        public bool OverwriteFile { get; private set; }
        public bool DoNotAskAgain { get; private set; }

        public OverwriteFileResult(bool overwriteFile, bool doNotAskAgain)
        {
            OverwriteFile = overwriteFile;
            DoNotAskAgain = doNotAskAgain;
        }
    }
}
