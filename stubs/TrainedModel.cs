// Stand-in, not part of the library: the prediction service's model. It keeps the rows of a
// training file (first column the output, a quoted label or a number; the rest the features,
// numbers or quoted text) and answers from the input's likeness to each row.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;

namespace PredictionStub
{
    public sealed class TrainedModel
    {
        private readonly List<(object Output, List<object> Features)> rows;

        private TrainedModel(List<(object, List<object>)> rows)
        {
            this.rows = rows;
            Categorical = rows.Count > 0 && rows[0].Item1 is string;
        }

        public bool Categorical { get; }

        public static TrainedModel FromCsv(IEnumerable<string> lines)
        {
            var rows = new List<(object, List<object>)>();
            foreach (var line in lines.Where(l => l.Trim().Length > 0))
            {
                var fields = ParseLine(line);
                rows.Add((fields[0], fields.Skip(1).ToList()));
            }
            return new TrainedModel(rows);
        }

        /// <summary>
        /// The labels with their frequency, or the mean-squared error on the training rows.
        /// </summary>
        public string ModelInfo()
        {
            if (Categorical)
            {
                return string.Join(", ", rows.GroupBy(r => (string)r.Output).Select(g => g.Key + ": " + g.Count()));
            }

            double mse = rows.Average(r => Math.Pow(Regress(r.Features) - (double)r.Output, 2));
            return "Mean-squared error: " + mse.ToString("0.####", CultureInfo.InvariantCulture);
        }

        public JsonObject Predict(List<object> input)
        {
            var result = new JsonObject { ["kind"] = "prediction#output" };
            if (!Categorical)
            {
                result["outputValue"] = Regress(input);
                return result;
            }

            // Each label scores the likeness of its rows to the input; the scores sum to 1.
            var scores = rows.GroupBy(r => (string)r.Output)
                .Select(g => (Label: g.Key, Score: g.Sum(r => Likeness(input, r.Features))))
                .ToList();
            double total = scores.Sum(s => s.Score);
            var multi = new JsonArray();
            foreach (var s in scores)
            {
                multi.Add(new JsonObject { ["label"] = s.Label, ["score"] = total > 0 ? s.Score / total : 1.0 / scores.Count });
            }
            result["outputLabel"] = scores.OrderByDescending(s => s.Score).First().Label;
            result["outputMulti"] = multi;
            return result;
        }

        /// <summary>
        /// The outputs of all rows, weighted by each row's likeness to the input.
        /// </summary>
        private double Regress(List<object> input)
        {
            double weights = 0, sum = 0;
            foreach (var row in rows)
            {
                double w = Likeness(input, row.Features);
                weights += w;
                sum += w * (double)row.Output;
            }
            return weights > 0 ? sum / weights : rows.Average(r => (double)r.Output);
        }

        /// <summary>
        /// Feature by feature: 1/(1+distance) for two numbers, the share of words in common for
        /// two texts, nothing for a number against a text.
        /// </summary>
        private static double Likeness(List<object> input, List<object> features)
        {
            double likeness = 0;
            for (int i = 0; i < Math.Min(input.Count, features.Count); i++)
            {
                if (input[i] is double a && features[i] is double b)
                {
                    likeness += 1 / (1 + Math.Abs(a - b));
                }
                else if (input[i] is string s && features[i] is string t)
                {
                    var x = Words(s);
                    var y = Words(t);
                    int union = x.Union(y).Count();
                    likeness += union == 0 ? 0 : (double)x.Intersect(y).Count() / union;
                }
            }
            return likeness;
        }

        private static HashSet<string> Words(string text) =>
            new HashSet<string>(text.ToLowerInvariant().Split(text.Where(c => !char.IsLetterOrDigit(c)).Distinct().ToArray(), StringSplitOptions.RemoveEmptyEntries));

        /// <summary>
        /// Splits a CSV line; a quoted field ("" inside for a quote) is text, any other a number.
        /// </summary>
        private static List<object> ParseLine(string line)
        {
            int NextComma(int from)
            {
                int comma = line.IndexOf(',', from);
                return comma < 0 ? line.Length : comma;
            }

            var fields = new List<object>();
            for (int i = 0, end; i <= line.Length; i = end + 1)
            {
                if (i < line.Length && line[i] == '"')
                {
                    var text = new StringBuilder();
                    for (i++; i < line.Length && !(line[i] == '"' && (i + 1 == line.Length || line[i + 1] != '"')); i++)
                    {
                        if (line[i] == '"') i++;
                        text.Append(line[i]);
                    }
                    fields.Add(text.ToString());
                    end = NextComma(i);
                }
                else
                {
                    end = NextComma(i);
                    fields.Add(double.Parse(line.Substring(i, end - i).Trim(), CultureInfo.InvariantCulture));
                }
            }
            return fields;
        }
    }
}
