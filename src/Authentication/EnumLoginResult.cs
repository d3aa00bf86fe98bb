namespace MilaTro.Engine.PrileNor.Services.Authentication
{
    /// <summary>
    /// Numeric values are fixed explicitly, so stored or transmitted codes keep their meaning; zero
    /// is a failure, not success.
    /// </summary>
    public enum EnumLoginResult
    {
        /// <summary>
        /// The password the user submited failed
        /// </summary>
        INVALID_PASSWORD = 0,
        /// <summary>
        /// THere the user submited was not found (not in the system)
        /// </summary>
        NO_SUCH_USER = 1,
        /// <summary>
        /// The user that submitted was blocked
        /// </summary>
        USER_BLOCKED = 2,
        /// <summary>
        /// The user not verified his Email 
        /// </summary>
        USER_NOT_VERYFIED = 3,
        /// <summary>
        /// The process succsess
        /// </summary>
        SUCCESS = 4
    }
}
