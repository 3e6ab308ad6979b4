namespace Zenlelio.WELVIREL.PiWeb.UI.Messaging
{
    /// <summary>
    /// Asks the view that receives it to close with the given dialog result.
    /// </summary>
    public class CloseViewMessage
    {
        #region construction and destruction

        /// <summary>
        /// Creates a new instance of <see cref="CloseViewMessage"/>.
        /// </summary>
        /// <param name="dialogResult">The dialog result the view closes with.</param>
        public CloseViewMessage(bool dialogResult)
        {
            DialogResult = dialogResult;
        }

        #endregion

        #region properties

        /// <summary>
        /// The dialog result the view closes with.
        /// </summary>
        public bool DialogResult { get; }

        #endregion
    }
}
