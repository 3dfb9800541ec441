// Stand-in for the GOLD parser engine (not served by any package registry): the parser driver
// with the members the registry file parser calls.
namespace GoldParser
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    /// <summary>The result of one Parse step.</summary>
    public enum ParseMessage
    {
        TokenRead,
        Reduction,
        Accept,
        NotLoadedError,
        LexicalError,
        SyntaxError,
        CommentError,
        InternalError
    }

    /// <summary>A line and column in the source, both counted from 1.</summary>
    public class Position
    {
        internal Position(int line, int column)
        {
            Line = line;
            Column = column;
        }

        public int Line { get; private set; }

        public int Column { get; private set; }
    }

    /// <summary>A terminal read from the source or a nonterminal built by a reduction.</summary>
    public class Token
    {
        internal Token(Symbol symbol, object data, Position position)
        {
            Symbol = symbol;
            Data = data;
            Position = position;
        }

        public Symbol Symbol { get; private set; }

        /// <summary>The text for terminals; the reduction (or what replaced it) for nonterminals.</summary>
        public object Data { get; set; }

        public Position Position { get; private set; }
    }

    /// <summary>The tokens a production was reduced from.</summary>
    public class Reduction
    {
        private readonly Token[] _tokens;

        internal Reduction(Production parent, Token[] tokens)
        {
            Parent = parent;
            _tokens = tokens;
        }

        public Production Parent { get; private set; }

        public int Count
        {
            get { return _tokens.Length; }
        }

        public Token this[int index]
        {
            get { return _tokens[index]; }
        }
    }

    /// <summary>
    /// LR parser driver. Parse returns after every token read and every reduction, so the caller
    /// can replace CurrentReduction with an object of its own.
    /// </summary>
    public class Parser
    {
        private static readonly Dictionary<string, Grammar> GrammarCache = new Dictionary<string, Grammar>();

        private readonly Stack<KeyValuePair<int, Token>> _stack = new Stack<KeyValuePair<int, Token>>();

        private Grammar _grammar;

        private string _source;

        private int _offset;

        private int _line;

        private int _column;

        private Token _lookahead;

        private List<Symbol> _expected = new List<Symbol>();

        public Parser()
        {
            CurrentPosition = new Position(1, 1);
        }

        public bool TrimReductions { get; set; }

        public Position CurrentPosition { get; private set; }

        public IEnumerable<Symbol> ExpectedSymbols
        {
            get { return _expected; }
        }

        /// <summary>The data of the token on top of the stack: the last reduction or what replaced it.</summary>
        public object CurrentReduction
        {
            get { return _stack.Count == 0 ? null : _stack.Peek().Value.Data; }
            set
            {
                if (_stack.Count > 0)
                {
                    _stack.Peek().Value.Data = value;
                }
            }
        }

        /// <summary>Loads the grammar text (UTF-8) from the reader.</summary>
        public void LoadTables(BinaryReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            var bytes = new List<byte>();
            var chunk = new byte[4096];
            int read;
            while ((read = reader.Read(chunk, 0, chunk.Length)) > 0)
            {
                bytes.AddRange(chunk.Take(read));
            }

            var text = Encoding.UTF8.GetString(bytes.ToArray());
            lock (GrammarCache)
            {
                if (!GrammarCache.TryGetValue(text, out _grammar))
                {
                    _grammar = new Grammar(text);
                    GrammarCache.Add(text, _grammar);
                }
            }
        }

        /// <summary>Starts parsing the source text.</summary>
        public void Open(TextReader reader)
        {
            _source = reader.ReadToEnd();
            _offset = 0;
            _line = 1;
            _column = 1;
            _lookahead = null;
            _stack.Clear();
            _stack.Push(new KeyValuePair<int, Token>(0, new Token(null, null, new Position(1, 1))));
            _expected = new List<Symbol>();
            CurrentPosition = new Position(1, 1);
        }

        public ParseMessage Parse()
        {
            if (_grammar == null || _source == null)
            {
                return ParseMessage.NotLoadedError;
            }

            while (true)
            {
                if (_lookahead == null)
                {
                    _lookahead = ReadToken();
                    if (_lookahead == null)
                    {
                        return ParseMessage.LexicalError;
                    }

                    return ParseMessage.TokenRead;
                }

                int state = _stack.Peek().Key;
                int action;
                if (!_grammar.Actions[state].TryGetValue(_lookahead.Symbol.TableIndex, out action))
                {
                    _expected = _grammar.Actions[state].Keys.Select(i => _grammar.Symbols[i]).ToList();
                    CurrentPosition = _lookahead.Position;
                    return ParseMessage.SyntaxError;
                }

                if (action == 0)
                {
                    return ParseMessage.Accept;
                }

                if (action > 0)
                {
                    _stack.Push(new KeyValuePair<int, Token>(action - 1, _lookahead));
                    _lookahead = null;
                    continue;
                }

                var production = _grammar.Productions[-action - 1];
                var tokens = new Token[production.Handle.Length];
                for (int i = tokens.Length - 1; i >= 0; i--)
                {
                    tokens[i] = _stack.Pop().Value;
                }

                var position = tokens.Length > 0 ? tokens[0].Position : _lookahead.Position;
                var reduction = new Reduction(production, tokens);
                bool trimmed = TrimReductions && tokens.Length == 1 && production.Handle[0].Type == SymbolType.NonTerminal;
                var head = new Token(production.Head, trimmed ? tokens[0].Data : reduction, position);
                int next;
                if (!_grammar.Gotos[_stack.Peek().Key].TryGetValue(production.Head.TableIndex, out next))
                {
                    return ParseMessage.InternalError;
                }

                _stack.Push(new KeyValuePair<int, Token>(next, head));
                if (!trimmed)
                {
                    return ParseMessage.Reduction;
                }
            }
        }

        /// <summary>Reads the next terminal by longest match, skipping noise; null if nothing matches.</summary>
        private Token ReadToken()
        {
            while (true)
            {
                CurrentPosition = new Position(_line, _column);
                if (_offset >= _source.Length)
                {
                    return new Token(_grammar.EndSymbol, string.Empty, CurrentPosition);
                }

                Symbol best = null;
                int bestLength = 0;
                foreach (var symbol in _grammar.Symbols.Where(s => s.Pattern != null))
                {
                    var match = symbol.Pattern.Match(_source, _offset);
                    if (match.Success && match.Length > bestLength)
                    {
                        best = symbol;
                        bestLength = match.Length;
                    }
                }

                if (best == null)
                {
                    return null;
                }

                var text = _source.Substring(_offset, bestLength);
                var position = CurrentPosition;
                Advance(text);
                if (best.Type != SymbolType.Noise)
                {
                    return new Token(best, text, position);
                }
            }
        }

        private void Advance(string text)
        {
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\n' || (text[i] == '\r' && (i + 1 >= text.Length || text[i + 1] != '\n')))
                {
                    _line++;
                    _column = 1;
                }
                else if (text[i] != '\r')
                {
                    _column++;
                }
            }

            _offset += text.Length;
        }
    }
}
