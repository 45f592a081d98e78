// Stand-in for MindFusion.Diagramming.Layout.SpringLayout (not served), written from 023's calls: a plain
// force-directed loop. Nodes push each other apart, links pull their ends together, and the moves shrink each
// iteration; EnableClusters and MinimizeCrossings are accepted and not used.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace MindFusion.Diagramming.Layout
{
    public class SpringLayout
    {
        public int IterationCount { get; set; } = 50;
        /// <summary>The rest length of a link, between node outlines.</summary>
        public float NodeDistance { get; set; } = 100;
        /// <summary>How much stronger nodes push each other apart than by default (1).</summary>
        public int RepulsionFactor { get; set; } = 1;
        public bool EnableClusters { get; set; }
        public bool MinimizeCrossings { get; set; }
        /// <summary>The space kept between the diagram's top-left corner and the arranged nodes.</summary>
        public SizeF Margins { get; set; }

        /// <summary>Raised after each iteration with (iterations done, IterationCount).</summary>
        public event Action<int, int> Progress;

        public void Arrange(Diagram diagram)
        {
            List<DiagramNode> nodes = diagram.Nodes.ToList();
            int n = nodes.Count;
            if (n == 0) return;
            var index = new Dictionary<DiagramNode, int>();
            for (int i = 0; i < n; i++) index[nodes[i]] = i;
            var x = new double[n];
            var y = new double[n];
            float size = nodes.Average(v => Math.Max(v.Bounds.Width, v.Bounds.Height));
            double k = NodeDistance + size, repulsion = Math.Max(1, RepulsionFactor);

            // Start from the nodes' places; nodes that share a place start on a circle instead.
            bool crowded = nodes.Select(v => v.Center).Distinct().Count() < n;
            for (int i = 0; i < n; i++)
            {
                double a = 2 * Math.PI * i / n, r = k * Math.Sqrt(n) / 2;
                x[i] = crowded ? r * Math.Cos(a) : nodes[i].Center.X;
                y[i] = crowded ? r * Math.Sin(a) : nodes[i].Center.Y;
            }
            var edges = diagram.Links.Where(l => l.Origin != l.Destination && index.ContainsKey(l.Origin) && index.ContainsKey(l.Destination))
                .Select(l => (index[l.Origin], index[l.Destination])).ToList();

            double temperature = k * Math.Sqrt(n);
            int iterations = Math.Max(1, IterationCount);
            var dx = new double[n];
            var dy = new double[n];
            for (int it = 0; it < iterations; it++)
            {
                Array.Clear(dx, 0, n);
                Array.Clear(dy, 0, n);
                for (int i = 0; i < n; i++)
                    for (int j = i + 1; j < n; j++)
                    {
                        double ex = x[i] - x[j], ey = y[i] - y[j], d = Math.Max(0.01, Math.Sqrt(ex * ex + ey * ey));
                        double f = repulsion * k * k / d / d;
                        dx[i] += ex * f; dy[i] += ey * f;
                        dx[j] -= ex * f; dy[j] -= ey * f;
                    }
                foreach (var (a, b) in edges)
                {
                    double ex = x[a] - x[b], ey = y[a] - y[b], d = Math.Max(0.01, Math.Sqrt(ex * ex + ey * ey));
                    double f = d / k;
                    dx[a] -= ex * f; dy[a] -= ey * f;
                    dx[b] += ex * f; dy[b] += ey * f;
                }
                for (int i = 0; i < n; i++)
                {
                    double d = Math.Sqrt(dx[i] * dx[i] + dy[i] * dy[i]);
                    if (d < 1e-9) continue;
                    double step = Math.Min(d, temperature);
                    x[i] += dx[i] / d * step;
                    y[i] += dy[i] / d * step;
                }
                temperature *= 1 - 1.0 / (iterations + 1);
                Progress?.Invoke(it + 1, iterations);
            }

            // Place the result at the diagram's top-left corner plus Margins, and run the links straight.
            double left = Enumerable.Range(0, n).Min(i => x[i] - nodes[i].Bounds.Width / 2);
            double top = Enumerable.Range(0, n).Min(i => y[i] - nodes[i].Bounds.Height / 2);
            for (int i = 0; i < n; i++)
            {
                RectangleF r = nodes[i].Bounds;
                nodes[i].Bounds = new RectangleF((float)(x[i] - r.Width / 2 - left) + diagram.Bounds.X + Margins.Width,
                    (float)(y[i] - r.Height / 2 - top) + diagram.Bounds.Y + Margins.Height, r.Width, r.Height);
            }
            foreach (DiagramLink link in diagram.Links)
                link.Straighten();
        }
    }
}
