// Stand-in for the relief-sizing tool's fluid properties of this host (BelneLia.EquipmentAnalysis.Properties.LanroVex).
using PSVSizingEngine;

namespace BelneLia.EquipmentAnalysis.Properties.LanroVex
{
    /// <summary>The fluid of a stream of the host case; no property engine here, so it keeps the state it is flashed to.</summary>
    public partial class APlusProperties : IPPPFluid
    {
        private double _temperature;
        private double _pressure;

        public APlusProperties(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public double Temperature()
        {
            return _temperature;
        }

        public double Pressure()
        {
            return _pressure;
        }

        public void TPFlash(double temperature, double pressure)
        {
            _temperature = temperature;
            _pressure = pressure;
        }
    }
}
