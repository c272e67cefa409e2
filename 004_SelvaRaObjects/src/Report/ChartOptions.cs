/*
 * Point style settings plus a list of tick ranges; the constructor seeds three ChartTicks with
 * null Min and Max, so indexes 0 to 2 exist from the start.
 */
using System.Collections.Generic;

namespace SelvaRa.Objects.Report
{
    public class ChartOptions
    {     
        public ChartOptions()
		{
            ChartTicks = new List<ChartTicks>{
                    new ChartTicks { Min = null, Max = null },
                    new ChartTicks { Min = null, Max = null },
                    new ChartTicks { Min = null, Max = null }
                };
		}

        public string PointStyle { get; set; }

        public double PointRadius { get; set; }

        public double PointHoverRadius { get; set; }

        public List<ChartTicks> ChartTicks { get; set; }

    }
}
