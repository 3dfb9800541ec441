namespace PRIRONOR.DaVinci.Gui {
    /// <summary>
    /// Callback function for validating a password while typing
    /// </summary>
    /// <param name="passwordToVerify">the password to check</param>
    public delegate PasswordVerificationResult PasswordVerification(string passwordToVerify);
}
