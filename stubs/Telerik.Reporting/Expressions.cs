// Stand-in for Telerik Reporting (Telerik.Reporting.Processing): the expressions of report items, evaluated against
// the data item of the item being processed: =Fields.X, ReportItem.DataObject, ReportItem.Parent.DataObject,
// Parent.DataObject, Now(), PageNumber and PageCount, string literals, + - * / and comparisons, {expr} in text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace Telerik.Reporting.Processing
{
	// One processed report item: its definition, the data item it shows and the processed item around it.
	public sealed class ProcessingElement
	{
		internal ProcessingElement(ReportItemBase item, object dataObject, ProcessingElement parent)
		{
			this.Item = item;
			this.DataObject = dataObject;
			this.Parent = parent;
		}

		public ReportItemBase Item { get; }

		public object DataObject { get; }

		public ProcessingElement Parent { get; }

		public string Name => this.Item?.Name;
	}

	internal sealed class EvalContext
	{
		public ProcessingElement Element;
		public int PageNumber;
		public int PageCount;
	}

	internal static class Expressions
	{
		public static bool IsExpression(string text) => text != null && text.TrimStart().StartsWith("=", StringComparison.Ordinal);

		// The value of a property that takes an expression: "=expr" is evaluated, anything else is a literal.
		public static object Evaluate(string text, EvalContext ctx)
		{
			if (text == null)
			{
				return null;
			}
			string trimmed = text.TrimStart();
			if (trimmed.StartsWith("=", StringComparison.Ordinal))
			{
				return new Parser(trimmed.Substring(1), ctx).ParseAll();
			}
			return text;
		}

		// The text of a text box: an expression, or literal text in which each {expr} is replaced by its value.
		public static string EvaluateText(string text, string format, EvalContext ctx)
		{
			if (IsExpression(text))
			{
				return FormatValue(Evaluate(text, ctx), format);
			}
			if (string.IsNullOrEmpty(text) || text.IndexOf('{') < 0)
			{
				return text ?? "";
			}
			StringBuilder sb = new StringBuilder();
			int i = 0;
			while (i < text.Length)
			{
				int open = text.IndexOf('{', i);
				int close = open < 0 ? -1 : text.IndexOf('}', open + 1);
				if (close < 0)
				{
					sb.Append(text, i, text.Length - i);
					break;
				}
				sb.Append(text, i, open - i);
				sb.Append(FormatValue(new Parser(text.Substring(open + 1, close - open - 1), ctx).ParseAll(), null));
				i = close + 1;
			}
			return sb.ToString();
		}

		public static string FormatValue(object value, string format)
		{
			if (value == null)
			{
				return "";
			}
			if (!string.IsNullOrEmpty(format))
			{
				return string.Format(CultureInfo.CurrentCulture, format, value);
			}
			return Convert.ToString(value, CultureInfo.CurrentCulture);
		}

		public static bool Holds(Filter filter, EvalContext ctx)
		{
			object left = Evaluate(filter.Expression, ctx);
			object right = string.IsNullOrEmpty(filter.Value) ? null : Evaluate(IsExpression(filter.Value) ? filter.Value : "=" + filter.Value, ctx);
			int cmp = Compare(left, right);
			// Any operator other than the five named here is evaluated as greater-or-equal in this
			// stub, whereas Telerik Reporting also has filter operators such as Like, In and TopN,
			// each with its own meaning.
			switch (filter.Operator)
			{
				case FilterOperator.Equal: return cmp == 0;
				case FilterOperator.NotEqual: return cmp != 0;
				case FilterOperator.LessThan: return cmp < 0;
				case FilterOperator.LessOrEqual: return cmp <= 0;
				case FilterOperator.GreaterThan: return cmp > 0;
				default: return cmp >= 0;
			}
		}

		// Null compares as the empty string; numbers as numbers; anything else as text.
		public static int Compare(object a, object b)
		{
			if (IsNumber(a) && IsNumber(b))
			{
				return Convert.ToDouble(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(b, CultureInfo.InvariantCulture));
			}
			if (a is DateTime da && b is DateTime db)
			{
				return da.CompareTo(db);
			}
			return string.CompareOrdinal(Convert.ToString(a ?? "", CultureInfo.InvariantCulture), Convert.ToString(b ?? "", CultureInfo.InvariantCulture));
		}

		private static bool IsNumber(object o) =>
			o is int || o is long || o is double || o is float || o is decimal || o is short || o is byte || o is uint || o is ulong;

		// A member of an object: a processing element's DataObject/Parent, a dictionary key, or a property or field.
		public static object GetMember(object target, string name)
		{
			if (target == null)
			{
				return null;
			}
			if (target is ProcessingElement element)
			{
				if (string.Equals(name, "DataObject", StringComparison.OrdinalIgnoreCase))
				{
					return element.DataObject;
				}
				if (string.Equals(name, "Parent", StringComparison.OrdinalIgnoreCase))
				{
					return element.Parent;
				}
				if (string.Equals(name, "Name", StringComparison.OrdinalIgnoreCase))
				{
					return element.Name;
				}
				return GetMember(element.Item, name);
			}
			if (target is IDictionary dictionary)
			{
				return dictionary.Contains(name) ? dictionary[name] : null;
			}
			PropertyDescriptor property = TypeDescriptor.GetProperties(target).Find(name, true);
			if (property != null)
			{
				return property.GetValue(target);
			}
			FieldInfo field = target.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
			if (field != null)
			{
				return field.GetValue(target);
			}
			throw new InvalidOperationException("The expression refers to '" + name + "', which " + target.GetType().Name + " does not have.");
		}

		// Sets a dotted property path ("ReportSource.ReportDocument.DataSource") on an object by reflection.
		public static void SetPath(object target, string path, object value)
		{
			string[] parts = path.Split('.');
			for (int i = 0; i < parts.Length - 1 && target != null; i++)
			{
				target = GetMember(target, parts[i]);
			}
			if (target == null)
			{
				return;
			}
			PropertyInfo property = target.GetType().GetProperty(parts[parts.Length - 1], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.IgnoreCase);
			if (property == null)
			{
				throw new InvalidOperationException("A binding sets '" + path + "', which " + target.GetType().Name + " does not have.");
			}
			if (value != null && !property.PropertyType.IsInstanceOfType(value) && value is IConvertible)
			{
				value = Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture);
			}
			property.SetValue(target, value, null);
		}

		// Recursive descent over: comparison := sum (op sum)?; sum := product (('+'|'-') product)*;
		// product := unary (('*'|'/') unary)*; unary := '-' unary | primary; primary := literal | (expr) | name(.name)* | name().
		private sealed class Parser
		{
			private readonly List<string> tokens;
			private readonly EvalContext ctx;
			private int pos;

			public Parser(string text, EvalContext ctx)
			{
				this.tokens = Tokenize(text);
				this.ctx = ctx;
			}

			public object ParseAll()
			{
				object value = this.ParseComparison();
				if (this.pos < this.tokens.Count)
				{
					throw new FormatException("Unexpected '" + this.tokens[this.pos] + "' in expression.");
				}
				return value;
			}

			private string Peek => this.pos < this.tokens.Count ? this.tokens[this.pos] : null;

			private string Next()
			{
				if (this.pos >= this.tokens.Count)
				{
					throw new FormatException("The expression ends too early.");
				}
				return this.tokens[this.pos++];
			}

			/// <summary>
			/// This grammar has no And, Or or Not, which Telerik Reporting expressions have. It
			/// also takes at most one comparison, so in "a = b = c" or "x &gt; 1 And y &lt; 2" the
			/// leftover tokens make ParseAll throw FormatException.
			/// </summary>
			private object ParseComparison()
			{
				object left = this.ParseSum();
				string op = this.Peek;
				if (op == "=" || op == "==" || op == "<>" || op == "!=" || op == "<" || op == ">" || op == "<=" || op == ">=")
				{
					this.pos++;
					int cmp = Compare(left, this.ParseSum());
					switch (op)
					{
						case "<": return cmp < 0;
						case ">": return cmp > 0;
						case "<=": return cmp <= 0;
						case ">=": return cmp >= 0;
						case "<>":
						case "!=": return cmp != 0;
						default: return cmp == 0;
					}
				}
				return left;
			}

			private object ParseSum()
			{
				object left = this.ParseProduct();
				while (this.Peek == "+" || this.Peek == "-")
				{
					string op = this.Next();
					object right = this.ParseProduct();
					if (op == "+" && (!IsNumber(left) || !IsNumber(right)))
					{
						left = FormatValue(left, null) + FormatValue(right, null);
					}
					else
					{
						double a = Convert.ToDouble(left ?? 0, CultureInfo.InvariantCulture);
						double b = Convert.ToDouble(right ?? 0, CultureInfo.InvariantCulture);
						left = op == "+" ? a + b : a - b;
					}
				}
				return left;
			}

			private object ParseProduct()
			{
				object left = this.ParseUnary();
				while (this.Peek == "*" || this.Peek == "/")
				{
					string op = this.Next();
					double a = Convert.ToDouble(left ?? 0, CultureInfo.InvariantCulture);
					double b = Convert.ToDouble(this.ParseUnary() ?? 0, CultureInfo.InvariantCulture);
					left = op == "*" ? a * b : a / b;
				}
				return left;
			}

			private object ParseUnary()
			{
				if (this.Peek == "-")
				{
					this.pos++;
					return -Convert.ToDouble(this.ParseUnary() ?? 0, CultureInfo.InvariantCulture);
				}
				return this.ParsePrimary();
			}

			private object ParsePrimary()
			{
				string token = this.Next();
				if (token == "(")
				{
					object inner = this.ParseComparison();
					this.Expect(")");
					return inner;
				}
				if (token[0] == '"' || token[0] == '\'')
				{
					char quote = token[0];
					return token.Substring(1, token.Length - 2).Replace(new string(quote, 2), new string(quote, 1));
				}
				if (char.IsDigit(token[0]))
				{
					if (int.TryParse(token, NumberStyles.Integer, CultureInfo.InvariantCulture, out int integer))
					{
						return integer;
					}
					return double.Parse(token, CultureInfo.InvariantCulture);
				}
				if (!char.IsLetter(token[0]) && token[0] != '_')
				{
					throw new FormatException("Unexpected '" + token + "' in expression.");
				}
				if (this.Peek == "(")
				{
					this.pos++;
					this.Expect(")");
					return this.CallFunction(token);
				}
				object value = this.Root(token);
				while (this.Peek == ".")
				{
					this.pos++;
					value = GetMember(value, this.Next());
				}
				return value;
			}

			private void Expect(string token)
			{
				if (this.Next() != token)
				{
					throw new FormatException("'" + token + "' expected in expression.");
				}
			}

			/// <summary>
			/// Only Now() is known, and only with no arguments, because ParsePrimary expects ')'
			/// right after '('. Any other call throws FormatException here, whereas Telerik
			/// Reporting expressions also offer functions such as Sum, Count, IIf and Format.
			/// </summary>
			private object CallFunction(string name)
			{
				if (string.Equals(name, "Now", StringComparison.OrdinalIgnoreCase))
				{
					return DateTime.Now;
				}
				throw new FormatException("Unknown function " + name + "() in expression.");
			}

			private object Root(string name)
			{
				switch (name.ToLowerInvariant())
				{
					case "fields": return this.ctx.Element?.DataObject;
					case "reportitem": return this.ctx.Element;
					case "parent": return this.ctx.Element?.Parent;
					// PageNumber and PageCount are read from the context in any item here, while
					// Telerik Reporting allows them only in page header and footer sections.
					case "pagenumber": return this.ctx.PageNumber;
					case "pagecount": return this.ctx.PageCount;
					case "true": return true;
					case "false": return false;
					case "null":
					case "nothing": return null;
					default: throw new FormatException("Unknown name '" + name + "' in expression.");
				}
			}

			private static List<string> Tokenize(string text)
			{
				List<string> tokens = new List<string>();
				int i = 0;
				while (i < text.Length)
				{
					char c = text[i];
					if (char.IsWhiteSpace(c))
					{
						i++;
					}
					else if (c == '"' || c == '\'')
					{
						int j = i + 1;
						while (true)
						{
							if (j >= text.Length)
							{
								throw new FormatException("Unclosed string in expression.");
							}
							if (text[j] == c)
							{
								if (j + 1 < text.Length && text[j + 1] == c)
								{
									j += 2;
									continue;
								}
								break;
							}
							j++;
						}
						tokens.Add(text.Substring(i, j - i + 1));
						i = j + 1;
					}
					else if (char.IsLetterOrDigit(c) || c == '_')
					{
						int j = i;
						bool number = char.IsDigit(c);
						while (j < text.Length && (char.IsLetterOrDigit(text[j]) || text[j] == '_' || (number && text[j] == '.')))
						{
							j++;
						}
						tokens.Add(text.Substring(i, j - i));
						i = j;
					}
					else if (i + 1 < text.Length && (text.Substring(i, 2) == "<>" || text.Substring(i, 2) == "<=" || text.Substring(i, 2) == ">="
						|| text.Substring(i, 2) == "!=" || text.Substring(i, 2) == "=="))
					{
						tokens.Add(text.Substring(i, 2));
						i += 2;
					}
					else
					{
						tokens.Add(c.ToString());
						i++;
					}
				}
				return tokens;
			}
		}
	}
}
