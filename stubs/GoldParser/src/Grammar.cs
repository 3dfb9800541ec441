// Stand-in for the GOLD parser engine (not served by any package registry). It reads a grammar
// written as text (terminals as regular expressions, productions in table order), builds
// canonical LR(1) parse tables from it and lexes by longest match.
namespace GoldParser
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>The kind of a grammar symbol.</summary>
    public enum SymbolType
    {
        NonTerminal,
        Terminal,
        Noise,
        End,
        Error
    }

    /// <summary>A terminal or nonterminal of the grammar.</summary>
    public class Symbol
    {
        internal Symbol(int tableIndex, string name, SymbolType type, Regex pattern)
        {
            TableIndex = tableIndex;
            Name = name;
            Type = type;
            Pattern = pattern;
        }

        public int TableIndex { get; private set; }

        public string Name { get; private set; }

        public SymbolType Type { get; private set; }

        internal Regex Pattern { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>A production (rule) of the grammar.</summary>
    public class Production
    {
        internal Production(int tableIndex, Symbol head, Symbol[] handle)
        {
            TableIndex = tableIndex;
            Head = head;
            Handle = handle;
        }

        public int TableIndex { get; private set; }

        public Symbol Head { get; private set; }

        internal Symbol[] Handle { get; private set; }
    }

    /// <summary>
    /// A grammar and its LR(1) tables. Grammar text lines:
    /// "start &lt;Name&gt;", "terminal Name regex", "noise Name regex" (skipped by the lexer),
    /// and "&lt;Head&gt; ::= Symbol ..." productions in table order. Empty lines and lines
    /// starting with '#' are ignored.
    /// </summary>
    internal class Grammar
    {
        private const string Eof = "EOF";

        private readonly List<Symbol> _symbols = new List<Symbol>();

        private readonly Dictionary<string, Symbol> _byName = new Dictionary<string, Symbol>();

        private readonly List<Production> _productions = new List<Production>();

        internal Grammar(string text)
        {
            AddSymbol(Eof, SymbolType.End, null);
            AddSymbol("Error", SymbolType.Error, null);

            var rules = new List<string[]>();
            string start = null;
            foreach (var rawLine in text.Split('\n'))
            {
                var line = rawLine.TrimEnd('\r');
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#", StringComparison.Ordinal))
                {
                    continue;
                }

                var parts = line.Split(new[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
                if (parts[0] == "start")
                {
                    start = parts[1];
                }
                else if (parts[0] == "terminal" || parts[0] == "noise")
                {
                    var pattern = new Regex(@"\G(?:" + parts[2].Trim() + ")", RegexOptions.CultureInvariant);
                    AddSymbol(parts[1], parts[0] == "noise" ? SymbolType.Noise : SymbolType.Terminal, pattern);
                }
                else
                {
                    int arrow = line.IndexOf("::=", StringComparison.Ordinal);
                    if (arrow < 0)
                    {
                        throw new FormatException("Grammar line not understood: " + line);
                    }

                    var head = line.Substring(0, arrow).Trim();
                    var body = line.Substring(arrow + 3).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    rules.Add(new[] { head }.Concat(body).ToArray());
                }
            }

            foreach (var rule in rules.Where(r => !_byName.ContainsKey(r[0])))
            {
                if (!_byName.ContainsKey(rule[0]))
                {
                    AddSymbol(rule[0], SymbolType.NonTerminal, null);
                }
            }

            foreach (var rule in rules)
            {
                var handle = rule.Skip(1).Select(Lookup).ToArray();
                _productions.Add(new Production(_productions.Count, _byName[rule[0]], handle));
            }

            StartSymbol = Lookup(start ?? _productions[0].Head.Name);
            BuildTables();
        }

        internal IList<Symbol> Symbols
        {
            get { return _symbols; }
        }

        internal IList<Production> Productions
        {
            get { return _productions; }
        }

        internal Symbol StartSymbol { get; private set; }

        internal Symbol EndSymbol
        {
            get { return _symbols[0]; }
        }

        /// <summary>Per state: terminal index to action (shift: state + 1, reduce: -(production + 1), accept: 0).</summary>
        internal List<Dictionary<int, int>> Actions { get; private set; }

        /// <summary>Per state: nonterminal index to next state.</summary>
        internal List<Dictionary<int, int>> Gotos { get; private set; }

        private Symbol Lookup(string name)
        {
            Symbol symbol;
            if (!_byName.TryGetValue(name, out symbol))
            {
                throw new FormatException("Undefined grammar symbol: " + name);
            }

            return symbol;
        }

        private void AddSymbol(string name, SymbolType type, Regex pattern)
        {
            var symbol = new Symbol(_symbols.Count, name, type, pattern);
            _symbols.Add(symbol);
            _byName.Add(name, symbol);
        }

        private void BuildTables()
        {
            int symbolCount = _symbols.Count;
            var nullable = new bool[symbolCount];
            var first = new HashSet<int>[symbolCount];
            for (int i = 0; i < symbolCount; i++)
            {
                first[i] = new HashSet<int>();
                if (_symbols[i].Type != SymbolType.NonTerminal)
                {
                    first[i].Add(i);
                }
            }

            bool changed = true;
            while (changed)
            {
                changed = false;
                foreach (var p in _productions)
                {
                    int head = p.Head.TableIndex;
                    bool allNullable = true;
                    foreach (var s in p.Handle)
                    {
                        foreach (var t in first[s.TableIndex])
                        {
                            changed |= first[head].Add(t);
                        }

                        if (!nullable[s.TableIndex])
                        {
                            allNullable = false;
                            break;
                        }
                    }

                    if (allNullable && !nullable[head])
                    {
                        nullable[head] = true;
                        changed = true;
                    }
                }
            }

            // Items are (production, dot, lookahead); production -1 is the augmented start.
            Func<int, int, int[]> handleOf = (prod, unused) => prod < 0 ? new[] { StartSymbol.TableIndex } : _productions[prod].Handle.Select(s => s.TableIndex).ToArray();
            var states = new List<HashSet<Tuple<int, int, int>>>();
            var stateKeys = new Dictionary<string, int>();
            Actions = new List<Dictionary<int, int>>();
            Gotos = new List<Dictionary<int, int>>();

            Func<HashSet<Tuple<int, int, int>>, HashSet<Tuple<int, int, int>>> closure = items =>
            {
                var result = new HashSet<Tuple<int, int, int>>(items);
                var work = new Queue<Tuple<int, int, int>>(items);
                while (work.Count > 0)
                {
                    var item = work.Dequeue();
                    var handle = handleOf(item.Item1, 0);
                    if (item.Item2 >= handle.Length || _symbols[handle[item.Item2]].Type != SymbolType.NonTerminal)
                    {
                        continue;
                    }

                    var lookaheads = new HashSet<int>();
                    bool restNullable = true;
                    for (int k = item.Item2 + 1; k < handle.Length && restNullable; k++)
                    {
                        lookaheads.UnionWith(first[handle[k]]);
                        restNullable = nullable[handle[k]];
                    }

                    if (restNullable)
                    {
                        lookaheads.Add(item.Item3);
                    }

                    foreach (var p in _productions.Where(p => p.Head.TableIndex == handle[item.Item2]))
                    {
                        foreach (var la in lookaheads)
                        {
                            var next = Tuple.Create(p.TableIndex, 0, la);
                            if (result.Add(next))
                            {
                                work.Enqueue(next);
                            }
                        }
                    }
                }

                return result;
            };

            Func<HashSet<Tuple<int, int, int>>, int> addState = items =>
            {
                var key = string.Join(";", items.Select(i => i.Item1 + "," + i.Item2 + "," + i.Item3).OrderBy(k => k, StringComparer.Ordinal));
                int index;
                if (!stateKeys.TryGetValue(key, out index))
                {
                    index = states.Count;
                    stateKeys.Add(key, index);
                    states.Add(items);
                    Actions.Add(new Dictionary<int, int>());
                    Gotos.Add(new Dictionary<int, int>());
                }

                return index;
            };

            addState(closure(new HashSet<Tuple<int, int, int>> { Tuple.Create(-1, 0, EndSymbol.TableIndex) }));
            for (int s = 0; s < states.Count; s++)
            {
                var bySymbol = new Dictionary<int, HashSet<Tuple<int, int, int>>>();
                foreach (var item in states[s])
                {
                    var handle = handleOf(item.Item1, 0);
                    if (item.Item2 < handle.Length)
                    {
                        HashSet<Tuple<int, int, int>> kernel;
                        if (!bySymbol.TryGetValue(handle[item.Item2], out kernel))
                        {
                            bySymbol[handle[item.Item2]] = kernel = new HashSet<Tuple<int, int, int>>();
                        }

                        kernel.Add(Tuple.Create(item.Item1, item.Item2 + 1, item.Item3));
                    }
                    else if (item.Item1 < 0)
                    {
                        SetAction(s, item.Item3, 0);
                    }
                    else
                    {
                        SetAction(s, item.Item3, -(item.Item1 + 1));
                    }
                }

                foreach (var pair in bySymbol.OrderBy(p => p.Key))
                {
                    int target = addState(closure(pair.Value));
                    if (_symbols[pair.Key].Type == SymbolType.NonTerminal)
                    {
                        Gotos[s][pair.Key] = target;
                    }
                    else
                    {
                        SetAction(s, pair.Key, target + 1);
                    }
                }
            }
        }

        private void SetAction(int state, int terminal, int action)
        {
            int existing;
            if (Actions[state].TryGetValue(terminal, out existing) && existing != action)
            {
                throw new FormatException(string.Format(
                    "Grammar is not LR(1): conflict in state {0} on '{1}'", state, _symbols[terminal].Name));
            }

            Actions[state][terminal] = action;
        }
    }
}
