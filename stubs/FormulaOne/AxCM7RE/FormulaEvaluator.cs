// Stand-in for the Formula One spreadsheet ActiveX (AxCM7RE interop), written from this library's calls.
// Its formula engine: numbers, quoted text, cell references (A1, $A$1), ranges as function arguments,
// + - * / ^ &, comparisons, parentheses, unary minus, and SUM, MIN, MAX, AVERAGE, COUNT.
// Any other formula gives #NAME?, a division by zero #DIV/0!.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace AxCM7RE
{
	/// <summary>Computes the formula cells of a book; a formula reads the cells of its own sheet.</summary>
	internal sealed class FormulaEvaluator
	{
		private static readonly Regex s_Token = new Regex(@"\G\s*(?:(?<n>(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?)|""(?<s>([^""]|"""")*)""|(?<r>\$?[A-Za-z]{1,2}\$?\d{1,5})(?![\w(.])|(?<f>[A-Za-z]+)\s*\(|(?<o><>|<=|>=|[-+*/^&=<>():,]))\s*");
		private static readonly string[] s_Functions = { "SUM", "MIN", "MAX", "AVERAGE", "COUNT" };

		private readonly SheetData m_Sheet;
		private readonly HashSet<Cell> m_Seen;
		private readonly List<Match> m_Tokens = new List<Match>();
		private int m_Pos;

		private FormulaEvaluator(SheetData sheet, string formula, HashSet<Cell> seen)
		{
			m_Sheet = sheet;
			m_Seen = seen;
			int at = 0;
			for (Match m; at < formula.Length && (m = s_Token.Match(formula, at)).Success; at += m.Length) m_Tokens.Add(m);
			if (at < formula.Length) throw new FormulaException("#NAME?");
		}

		/// <summary>Computes every formula cell of the sheets into the cell's value.</summary>
		public static void Calculate(IEnumerable<SheetData> sheets)
		{
			foreach (SheetData s in sheets)
			{
				HashSet<Cell> seen = new HashSet<Cell>();
				foreach (Cell c in s.Cells.Values.Where(x => x.Formula != null).ToList()) Compute(s, c, seen);
			}
		}

		/// <summary>Computes one formula cell; in a circular reference the cell's last value stands.</summary>
		private static void Compute(SheetData sheet, Cell cell, HashSet<Cell> seen)
		{
			if (!seen.Add(cell)) return;
			object v;
			try
			{
				FormulaEvaluator e = new FormulaEvaluator(sheet, cell.Formula.Trim(), seen);
				v = e.Comparison() ?? 0.0;
				if (e.m_Pos < e.m_Tokens.Count) throw new FormulaException("#NAME?");
				if (v is double && (double.IsNaN((double)v) || double.IsInfinity((double)v))) throw new FormulaException("#NUM!");
			}
			catch (FormulaException x)
			{
				v = x;
			}
			cell.Kind = v is double ? 1 : v is string ? 2 : v is bool ? 3 : 4;
			cell.Number = v is double ? (double)v : 0;
			cell.Text = v is FormulaException ? ((FormulaException)v).Message : v as string;
			cell.Logical = v is bool && (bool)v;
		}

		private object Comparison()
		{
			object a = Concatenation();
			string op;
			while ((op = Op("=", "<>", "<", ">", "<=", ">=")) != null)
			{
				int c = Compare(a, Concatenation());
				a = op == "=" ? c == 0 : op == "<>" ? c != 0 : op == "<" ? c < 0 : op == ">" ? c > 0 : op == "<=" ? c <= 0 : c >= 0;
			}
			return a;
		}

		private object Concatenation()
		{
			object a = Sum();
			while (Op("&") != null) a = Text(a) + Text(Sum());
			return a;
		}

		private object Sum()
		{
			object a = Product();
			string op;
			while ((op = Op("+", "-")) != null)
			{
				double b = Number(Product());
				a = op == "+" ? Number(a) + b : Number(a) - b;
			}
			return a;
		}

		private object Product()
		{
			object a = Power();
			string op;
			while ((op = Op("*", "/")) != null)
			{
				double b = Number(Power());
				if (op == "/" && b == 0) throw new FormulaException("#DIV/0!");
				a = op == "*" ? Number(a) * b : Number(a) / b;
			}
			return a;
		}

		private object Power()
		{
			object a = Unary();
			while (Op("^") != null) a = Math.Pow(Number(a), Number(Unary()));
			return a;
		}

		private object Unary()
		{
			return Op("-") != null ? -Number(Unary()) : Primary();
		}

		private object Primary()
		{
			Match t = m_Pos < m_Tokens.Count ? m_Tokens[m_Pos++] : null;
			if (t != null && t.Groups["n"].Success) return double.Parse(t.Groups["n"].Value, CultureInfo.InvariantCulture);
			if (t != null && t.Groups["s"].Success) return t.Groups["s"].Value.Replace("\"\"", "\"");
			if (t != null && t.Groups["r"].Success)
			{
				int[] at = Reference(t);
				return ValueAt(at[0], at[1]);
			}
			if (t != null && t.Groups["f"].Success) return Function(t.Groups["f"].Value.ToUpperInvariant());
			if (t != null && t.Groups["o"].Value == "(")
			{
				object v = Comparison();
				if (Op(")") == null) throw new FormulaException("#NAME?");
				return v;
			}
			throw new FormulaException("#NAME?");
		}

		/// <summary>Applies a function to its arguments; a range gives the numbers of its cells.</summary>
		private object Function(string name)
		{
			if (!s_Functions.Contains(name)) throw new FormulaException("#NAME?");
			List<double> numbers = new List<double>();
			if (Op(")") == null)
			{
				do
				{
					if (m_Pos + 2 < m_Tokens.Count && m_Tokens[m_Pos].Groups["r"].Success && m_Tokens[m_Pos + 1].Groups["o"].Value == ":" && m_Tokens[m_Pos + 2].Groups["r"].Success)
					{
						int[] a = Reference(m_Tokens[m_Pos]), b = Reference(m_Tokens[m_Pos + 2]);
						m_Pos += 3;
						foreach (int k in m_Sheet.Cells.Keys.Where(k => SheetData.RowOf(k) >= Math.Min(a[0], b[0]) && SheetData.RowOf(k) <= Math.Max(a[0], b[0]) && SheetData.ColOf(k) >= Math.Min(a[1], b[1]) && SheetData.ColOf(k) <= Math.Max(a[1], b[1])).ToList())
						{
							object v = ValueAt(SheetData.RowOf(k), SheetData.ColOf(k));
							if (v is double) numbers.Add((double)v);
						}
					}
					else
					{
						object v = Comparison();
						if (name != "COUNT" || v is double) numbers.Add(Number(v));
					}
				}
				while (Op(",") != null);
				if (Op(")") == null) throw new FormulaException("#NAME?");
			}
			switch (name)
			{
				case "SUM": return numbers.Sum();
				case "MIN": return numbers.Count == 0 ? 0 : numbers.Min();
				case "MAX": return numbers.Count == 0 ? 0 : numbers.Max();
				case "COUNT": return (double)numbers.Count;
				default:
					if (numbers.Count == 0) throw new FormulaException("#DIV/0!");
					return numbers.Average();
			}
		}

		/// <summary>Takes the next token if it is one of the operators.</summary>
		private string Op(params string[] ops)
		{
			if (m_Pos >= m_Tokens.Count || !ops.Contains(m_Tokens[m_Pos].Groups["o"].Value)) return null;
			return m_Tokens[m_Pos++].Groups["o"].Value;
		}

		/// <summary>Row and column of a reference token; one outside the grid is a name.</summary>
		private static int[] Reference(Match t)
		{
			string r = t.Groups["r"].Value.Replace("$", "").ToUpperInvariant();
			int i = 0, col = 0;
			while (char.IsLetter(r[i])) col = col * 26 + r[i++] - 'A' + 1;
			int row = int.Parse(r.Substring(i), CultureInfo.InvariantCulture);
			if (col > AxF1Book.ColCount || row < 1 || row > AxF1Book.RowCount) throw new FormulaException("#NAME?");
			return new[] { row, col };
		}

		/// <summary>Value of a cell (null when empty), computing a formula cell first; an error cell's error goes on.</summary>
		private object ValueAt(int row, int col)
		{
			Cell c = m_Sheet.Get(row, col);
			if (c != null && c.Formula != null) Compute(m_Sheet, c, m_Seen);
			switch (c == null ? 0 : c.Kind)
			{
				case 1: return c.Number;
				case 2: return c.Text;
				case 3: return c.Logical;
				case 4: throw new FormulaException(c.Text);
				default: return null;
			}
		}

		private static double Number(object v)
		{
			double d;
			if (v == null || v is double) return v == null ? 0 : (double)v;
			if (v is bool) return (bool)v ? 1 : 0;
			if (double.TryParse((string)v, NumberStyles.Float, CultureInfo.CurrentCulture, out d)) return d;
			throw new FormulaException("#VALUE!");
		}

		private static string Text(object v)
		{
			if (v is double) return ((double)v).ToString(CultureInfo.CurrentCulture);
			if (v is bool) return (bool)v ? "TRUE" : "FALSE";
			return (string)v ?? "";
		}

		/// <summary>Numbers before texts before logicals, texts without case; an empty cell is the other side's blank.</summary>
		private static int Compare(object a, object b)
		{
			a = a ?? (b is string ? "" : b is bool ? (object)false : 0.0);
			b = b ?? (a is string ? "" : a is bool ? (object)false : 0.0);
			int ra = a is double ? 0 : a is string ? 1 : 2, rb = b is double ? 0 : b is string ? 1 : 2;
			if (ra != rb) return ra.CompareTo(rb);
			if (a is string) return string.Compare((string)a, (string)b, StringComparison.OrdinalIgnoreCase);
			return ((IComparable)a).CompareTo(b);
		}

		/// <summary>An error value (its text) that ends the computation of a formula.</summary>
		private sealed class FormulaException : Exception
		{
			public FormulaException(string text)
				: base(text)
			{
			}
		}
	}
}
