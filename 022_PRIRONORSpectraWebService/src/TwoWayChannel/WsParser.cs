/*
 * Frames WCF messages for a byte stream as a fixed 39-byte ASCII header followed by the encoded
 * envelope, and parses such streams back into messages. WriteMessage has the encoder reserve the
 * header space in its pooled buffer and fills that space in afterwards. On receipt,
 * HandleMessageData drives a state machine whose fields persist across calls: ParseHeader takes
 * the header one byte at a time, then ReadEnvelope gathers the envelope over as many calls as
 * needed and raises MessageComplete.
 */
namespace PRIRONOR.Spectra.WebService.TwoWayChannel
{
  using System;
  using System.Globalization;
  using System.IO;
  using System.ServiceModel.Channels;
  using System.Text;
  using BaseFramework;
  using log4net;

  public class WsParser
  {
    private static readonly ILog Logger = LogManager.GetLogger(typeof(WsParser));

    private const byte MessageLengthSize = 7;

    /// <summary>
    /// Zero-padded seven-digit format "D7", so a length of 125 is written as "0000125" and the
    /// header keeps a fixed size.
    /// </summary>
    public static readonly string MessageLengthFormat = string.Format(
      CultureInfo.InvariantCulture, "D{0}", MessageLengthSize);

    public static readonly byte MtWsStart = (byte)2;

    public static readonly byte MtWsSeparator = (byte)'|';

    [System.Diagnostics.CodeAnalysis.SuppressMessage(
      "Microsoft.Security", "CA2105:ArrayFieldsShouldNotBeReadOnly")]
    public static readonly byte[] MtWsIdentifier = new[] { (byte)'M', (byte)'T', (byte)'W', (byte)'S' };

    /// <summary>
    /// Start byte, "MTWS", separator, seven length digits, separator, type digit, separator,
    /// 22-character talk id and a final separator: 1+4+1+7+1+1+1+22+1 = 39 bytes.
    /// </summary>
    public static readonly int HeaderLength = 39;

    public static readonly byte TalkIdLength = (byte)22;

    /// <summary>
    /// Type digit, separator, talk id and separator give 1+1+22+1 = 25, so the length field equals
    /// the envelope size plus 25.
    /// </summary>
    public static readonly byte EnvelopeOffset = checked((byte)(TalkIdLength + 3));

    private const int MaxBufferSize = 0x80000;

    private readonly MessageEncoder _messageEncoder;

    private readonly BufferManager _bufferManager;

    /// <summary>
    /// InEnvelope means the header is complete and any further bytes belong to the envelope.
    /// </summary>
    private volatile WsParserState _state = WsParserState.Idle;

    private int _identifierIndex;

    private char[] _talkId;

    private int _talkIdIndex;

    /// <summary>
    /// Built up one decimal digit at a time as the length characters arrive.
    /// </summary>
    private int _messageLength;

    private int _envelopeLength;

    private int _envelopeIndex;

    private int _messageLengthSize;

    /// <summary>
    /// Holds -1 until the type digit has been read.
    /// </summary>
    private int _messageType;

    /// <summary>
    /// The pooled buffer may be larger than _envelopeLength, so only its first _envelopeLength
    /// bytes are decoded.
    /// </summary>
    private byte[] _envelopeBytes;

    public WsParser(MessageEncoder messageEncoder, BufferManager bufferManager)
    {
      _messageEncoder = ParameterHelper.ThrowIfNull(messageEncoder, "messageEncoder");
      _bufferManager = ParameterHelper.ThrowIfNull(bufferManager, "bufferManager");
      Reset();
    }

    /// <summary>
    /// The 16 bytes of a GUID encode to 24 Base64 characters ending in "==", so the first 22
    /// characters are all from the alphabet that IsBase64Character accepts.
    /// </summary>
    public static string CreateNewTalkId()
    {
      string guid = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
      return guid.Substring(0, TalkIdLength);
    }

    /// <summary>
    /// The encoder reserves HeaderLength bytes at the start of its array, the header is written
    /// there, and the result covers header plus envelope from index 0. For example, a 100-byte
    /// envelope gives the length field "0000125". The header fits the reserved space only if TalkId
    /// is 22 ASCII characters.
    /// </summary>
    public ArraySegment<byte> WriteMessage(WsMessage message)
    {
      ArraySegment<byte> envelope = _messageEncoder.WriteMessage(message.Message, MaxBufferSize, _bufferManager, HeaderLength);

      int messageLength = checked(envelope.Count + EnvelopeOffset);
      string messageLengthString = messageLength.ToString(MessageLengthFormat, CultureInfo.InvariantCulture);
      byte[] messageLengthBytes = Encoding.ASCII.GetBytes(messageLengthString);

      byte[] talkIdBytes = Encoding.ASCII.GetBytes(message.TalkId);

      using (var stream = new MemoryStream(envelope.Array))
      {
        stream.WriteByte(MtWsStart);
        stream.Write(MtWsIdentifier, 0, MtWsIdentifier.Length);
        stream.WriteByte(MtWsSeparator);
        stream.Write(messageLengthBytes, 0, messageLengthBytes.Length);
        stream.WriteByte(MtWsSeparator);
        // A type value of 1 becomes ASCII '1'; the parser accepts only '0' and '1'.
        byte messageTypeByte = checked((byte)((byte)message.MessageType + Convert.ToByte('0')));
        stream.WriteByte(messageTypeByte);
        stream.WriteByte(MtWsSeparator);
        stream.Write(talkIdBytes, 0, talkIdBytes.Length);
        stream.WriteByte(MtWsSeparator);
      }

      return new ArraySegment<byte>(envelope.Array, 0, envelope.Count + HeaderLength);
    }

    /// <summary>
    /// If the rest of the envelope is in dataBuffer, it is decoded, MessageComplete is raised and
    /// the state returns to Idle; otherwise the available bytes are copied and parsing waits for
    /// more. A 100-byte envelope that arrives as 60 and then 50 bytes copies 60, then 40, leaving
    /// the remaining 10 bytes at bufferIndex.
    /// </summary>
    private void ReadEnvelope(byte[] dataBuffer, int dataLength, ref int bufferIndex)
    {
      int dataLeft = dataLength - bufferIndex;
      int envelopeBytesLeft = _envelopeLength - _envelopeIndex;
      if (envelopeBytesLeft <= dataLeft)
      {
        Array.Copy(dataBuffer, bufferIndex, _envelopeBytes, _envelopeIndex, envelopeBytesLeft);
        bufferIndex += envelopeBytesLeft;

        Message envelope = _messageEncoder.ReadMessage(new ArraySegment<byte>(_envelopeBytes, 0, _envelopeLength), _bufferManager);
        // The encoder received this buffer together with the BufferManager, so the field is
        // cleared to keep ResetFields from returning it to the pool a second time.
        _envelopeBytes = null;
        EventHandler<WsMessageEventArgs> handler = MessageComplete;
        if (handler != null)
        {
          var message = new WsMessage((MessageType)_messageType, new string(_talkId), envelope);
          handler(this, new WsMessageEventArgs(message));
        }

        _state = WsParserState.Idle;
        return;
      }

      Array.Copy(dataBuffer, bufferIndex, _envelopeBytes, _envelopeIndex, dataLeft);
      _envelopeIndex += dataLeft;
      bufferIndex += dataLeft;
    }

    public event EventHandler<WsMessageEventArgs> MessageComplete;

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#")]
    public bool HandleMessageData(byte[] dataBuffer, ref int offset)
    {
      return HandleMessageData(dataBuffer, dataBuffer.Length, ref offset);
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#")]
    public bool HandleMessageData(byte[] dataBuffer, int dataLength, ref int offset)
    {
      ParameterHelper.ThrowIfNull(dataBuffer, "dataBuffer");
      if (offset >= dataLength)
      {
        throw new ArgumentOutOfRangeException("offset");
      }

      int index = offset;
      int length = dataLength - index;
      while (_state != WsParserState.InEnvelope && length > 0)
      {
        if (!ParseHeader(dataBuffer[index++]))
        {
          // index has already been advanced past the rejected byte.
          offset = index - 1;
          return false;
        }

        length = dataLength - index;
      }

      // Skipped when the header ends exactly at dataLength; the envelope then starts with the next
      // call.
      if (_state == WsParserState.InEnvelope && length > 0)
      {
        ReadEnvelope(dataBuffer, dataLength, ref index);
      }

      offset = index;
      return true;
    }

    /// <summary>
    /// Returns false and logs the reason when the byte does not fit the expected field. A start
    /// byte is accepted only in Idle, where it clears the previous message's fields.
    /// </summary>
    private bool ParseHeader(byte data)
    {
      if (data == MtWsStart)
      {
        if (_state != WsParserState.Idle)
        {
          Logger.Error("ParseHeader: Received an new LabX start character in header.");
          return false;
        }

        _state = WsParserState.InIdentifier;
        ResetFields();
        return true;
      }

      switch (_state)
      {
        // Start bytes are handled above, so any byte that reaches this case is rejected.
        case WsParserState.Idle:
          if (data != MtWsStart)
          {
            Logger.Error("ParseHeader: Only MtWsStart is allowed in idle state.");
            return false;
          }

          break;
        case WsParserState.InIdentifier:
          if (_identifierIndex < MtWsIdentifier.Length)
          {
            if (data != MtWsIdentifier[_identifierIndex])
            {
              Logger.ErrorFormat(
                "ParseHeader: Error in LabX identifier at position {0}: Wrong character: {1}.",
                _identifierIndex,
                Convert.ToChar(data));
              return false;
            }

            ++_identifierIndex;
          }
          else
          {
            if (data != MtWsSeparator)
            {
              Logger.Error("ParseHeader: Missing LabX separator after identifier.");
              return false;
            }

            _state = WsParserState.InMessageLength;
          }

          break;
        case WsParserState.InMessageLength:
          char lengthCharacter = Convert.ToChar(data);
          // Exactly seven digits are read, so "0000125" gives 125, and then a separator must
          // follow.
          if (_messageLengthSize < MessageLengthSize)
          {
            if (lengthCharacter >= '0' && lengthCharacter <= '9')
            {
              _messageLength = (_messageLength * 10) + (lengthCharacter - '0');
              ++_messageLengthSize;
            }
            else
            {
              Logger.ErrorFormat(
                "ParseHeader: Invalid character ({0}) in LabX message length at position {1}.",
                lengthCharacter,
                _messageLengthSize + 1);
              return false;
            }
          }
          else
          {
            if (data != MtWsSeparator)
            {
              Logger.ErrorFormat(
                "ParseHeader: Invalid character ({0}) in LabX message length at position {1}.",
                lengthCharacter,
                _messageLengthSize + 1);
              return false;
            }

            // A length below 25 cannot cover the type digit, talk id and separators, and would
            // make the envelope length negative.
            if (_messageLength < EnvelopeOffset)
            {
              Logger.ErrorFormat(
                "ParseHeader: Invalid LabX message length ({0}).",
                _messageLength);
              return false;
            }

            _envelopeLength = checked(_messageLength - EnvelopeOffset);
            _envelopeBytes = _bufferManager.TakeBuffer(_envelopeLength);
            _state = WsParserState.InMessageType;
          }

          break;
        case WsParserState.InMessageType:
          if (_messageType == -1)
          {
            char messageTypeCharacter = Convert.ToChar(data);
            if (messageTypeCharacter == '0' || messageTypeCharacter == '1')
            {
              _messageType = messageTypeCharacter - '0';
            }
            else
            {
              Logger.ErrorFormat(
                "ParseHeader: Invalid character ({0}) in LabX message type.",
                messageTypeCharacter);
              return false;
            }
          }
          else
          {
            if (data != MtWsSeparator)
            {
              Logger.Error("ParseHeader: Missing LabX separator after message type.");
              return false;
            }

            _state = WsParserState.InTalkId;
          }

          break;
        case WsParserState.InTalkId:
          if (_talkIdIndex >= TalkIdLength)
          {
            if (data != MtWsSeparator)
            {
              Logger.Error("ParseHeader: Missing LabX separator after talk id.");
              return false;
            }

            _state = WsParserState.InEnvelope;
          }
          else
          {
            if (!IsBase64Character(data))
            {
              Logger.ErrorFormat(
                "ParseHeader: Invalid base64 character ({0}) in LabX talk id.",
                Convert.ToChar(data));
              return false;
            }

            _talkId[_talkIdIndex++] = Convert.ToChar(data);
          }

          break;
      }

      return true;
    }

    /// <summary>
    /// The padding character '=' is not accepted.
    /// </summary>
    private static bool IsBase64Character(byte data)
    {
      return (data >= '0' && data <= '9') || (data >= 'a' && data <= 'z') ||
             (data >= 'A' && data <= 'Z') || data == '+' || data == '/';
    }

    public void Reset()
    {
      _state = WsParserState.Idle;
      ResetFields();
    }

    /// <summary>
    /// Returns an unfinished envelope buffer to the pool, so abandoning a message does not lose the
    /// buffer.
    /// </summary>
    private void ResetFields()
    {
      _identifierIndex = 0;
      _talkId = new char[TalkIdLength];
      _talkIdIndex = 0;
      _envelopeIndex = 0;
      _messageLength = 0;
      _messageLengthSize = 0;
      _messageType = -1;
      if (_envelopeBytes != null)
      {
        _bufferManager.ReturnBuffer(_envelopeBytes);
      }

      _envelopeBytes = null;
    }
  }
}
