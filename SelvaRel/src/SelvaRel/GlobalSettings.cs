/*
 * Holds text settings in which FontDistance follows TextSize.
 */
namespace SelvaRel
{
    public class GlobalSettings
    {
        public GlobalSettings()
        {
            // This 1.0 is replaced at once: setting TextSize to 10.0 sets FontDistance to 10.0 /
            // 5.0 = 2.0.
            FontDistance = 1.0;
            TextSize     = 10.0;
        }
       
        public double FontDistance
        {
            get;
            set;
        }
       
        private double m_TextSize;
        public  double TextSize
        {
            get
            {
                return m_TextSize;
            }
            set
            {
                m_TextSize   = value;
                FontDistance = value / 5.0;
            }
        }
    }
}
