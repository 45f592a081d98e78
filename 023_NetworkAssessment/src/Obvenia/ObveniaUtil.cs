using System.Drawing;
using System.Resources;
using System.Text.RegularExpressions;

namespace NetworkAssessment.Obvenia
{
    /// <summary>
    /// Sizes the backup appliance for an amount of protected data in GB: the smallest model whose
    /// limits hold the data protected today and the data projected with growth. The limits are the
    /// ones the model test cases of the BDR needs analysis report expect.
    /// </summary>
    public static class ObveniaUtil
    {
        private static readonly (string Model, decimal CurrentGB, decimal ProjectedGB)[] Models =
        {
            ("S5-2", 750, 1250), ("S5-3", 1000, 1750), ("S5-4", 1500, 2000), ("S5-6", 2000, 3500),
            ("S5-8", 2500, 4000), ("S5-12", 4500, 6000), ("S5-18", 7500, 9000), ("S5-24", 10500, 12000),
            ("S5-36", 16500, 18000), ("S5-48", 22500, 24000), ("S5-60", 28500, 30000)
        };

        /// <summary>Offsite-only protection of up to 500 GB takes the virtual appliance; beyond the largest model a custom-sized one.</summary>
        public static string GetRecommendedModel(bool offsiteOnly, decimal currentGB, decimal projectedGB)
        {
            if (offsiteOnly && projectedGB <= 500)
                return "ALTO4";
            foreach (var m in Models)
            {
                if (currentGB <= m.CurrentGB && projectedGB <= m.ProjectedGB)
                    return m.Model;
            }
            return "SIRIS 5";
        }

        /// <summary>The product picture of a model, the resource named after it ("S5-2" as S5_2); null when there is none.</summary>
        public static Image GetModelImage(string model)
        {
            if (string.IsNullOrWhiteSpace(model))
                return null;
            try
            {
                return Properties.Resources.ResourceManager.GetObject(Regex.Replace(model.Trim(), @"\W", "_")) as Image;
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }

        /// <summary>The picture of the model recommended for the data; found tells whether there is one.</summary>
        public static Image GetRecommendedModelImageByStringAndByThreeValues(ref bool found, bool offsiteOnly, decimal currentGB, decimal projectedGB)
        {
            Image image = GetModelImage(GetRecommendedModel(offsiteOnly, currentGB, projectedGB));
            found = image != null;
            return image;
        }
    }
}
