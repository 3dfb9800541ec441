namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;

    /// <summary>
    /// Service giving access to the Asian input method (composition and suggestions).
    /// </summary>
    public interface IAsianInputService : IDisposable
    {
        bool Initialize();
        void Cleanup();
        string[] AppendCharacter(string character);
        string[] Backspace();
        string[] SetCompositionString(string compositionString);
        void Clear();
        string[] GetSuggestionList(string userInputString, int maxSuggestionListLength);
        bool SetLanguage(AsianLanguage language);
        bool IsInCompositionMode { get; }
    }
}
