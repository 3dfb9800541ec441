namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger
{
    /// <summary>
    /// Action to be executed as answer for the question, if the dosing process should be canceled or not.
    /// </summary>
    /// <param name="isCancelingAllowed">Set to <c>true</c> if the process should be aborted, <c>false</c> otherwise.</param>
    public delegate void CancelProcessingRequestedAnswer(bool isCancelingAllowed);
}
