namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// The messages exchanged with the Asian input processor over its message queues. Every
    /// message starts with its type byte. Strings are UTF-16 with a one byte length in bytes in
    /// front, so one string carries at most 127 characters.
    /// </summary>
    internal static class AsianInputProtocol
    {
        private const int MaxStringBytes = 255;

        public enum MessageType : byte
        {
            SuggestionListRequest = 1,
            SuggestionListResponse = 2,
            SetLanguageRequest = 3,
            SetLanguageResponse = 4
        }

        /// <summary>
        /// Request layout: type, maximum number of suggestions, input string.
        /// </summary>
        public static Message CreateSuggestionListRequest(string userInputString, int maxSuggestionListLength)
        {
            var text = Encoding.Unicode.GetBytes(userInputString);
            if (text.Length > MaxStringBytes || maxSuggestionListLength < 0 || maxSuggestionListLength > byte.MaxValue)
            {
                return null;
            }

            var buffer = new List<byte> { (byte)MessageType.SuggestionListRequest, (byte)maxSuggestionListLength, (byte)text.Length };
            buffer.AddRange(text);
            return new Message(buffer.ToArray());
        }

        /// <summary>
        /// Request layout: type, language.
        /// </summary>
        public static Message CreateSetLanguageRequest(AsianLanguage language)
        {
            return new Message(new[] { (byte)MessageType.SetLanguageRequest, (byte)language });
        }

        /// <summary>
        /// Reads a received buffer; suggestion list responses are returned as such.
        /// </summary>
        public static Message ParseMessage(byte[] buffer)
        {
            if (buffer == null || buffer.Length == 0)
            {
                return null;
            }

            if ((MessageType)buffer[0] == MessageType.SuggestionListResponse)
            {
                return new SuggestionListResponseMessage(buffer);
            }

            return new Message(buffer);
        }

        public class Message
        {
            public Message(byte[] buffer)
            {
                Buffer = buffer;
            }

            public byte[] Buffer { get; private set; }

            public MessageType GetMessageType()
            {
                return (MessageType)Buffer[0];
            }
        }

        /// <summary>
        /// Response layout: type, number of strings, then each string. The first string is the
        /// input the suggestions were made for, the others are the suggestions.
        /// </summary>
        public class SuggestionListResponseMessage : Message
        {
            private readonly string[] _suggestions;

            public SuggestionListResponseMessage(byte[] buffer)
                : base(buffer)
            {
                var suggestions = new List<string>();
                int count = buffer.Length > 1 ? buffer[1] : 0;
                int offset = 2;
                for (int i = 0; i < count && offset < buffer.Length; i++)
                {
                    int length = Math.Min(buffer[offset], buffer.Length - offset - 1);
                    suggestions.Add(Encoding.Unicode.GetString(buffer, offset + 1, length));
                    offset += 1 + length;
                }

                _suggestions = suggestions.ToArray();
            }

            public string[] GetSuggestions()
            {
                return _suggestions;
            }
        }
    }
}
