using System.ComponentModel;
using System.Drawing;
using Plugin.SEM.Interfaces;
using Rendario.Types;

namespace Plugin.SEM.Model.Project
{
    /// <summary>
    /// The acquisition parameters of one SEM tile set.
    /// </summary>
    public class SemAcquisitionParameters : ISemAcquisitionParameters, INotifyPropertyChanged
    {
        private TimeValue dwellTime = new TimeValue(1, TimeUnit.MicroSeconds);
        private Rectangle? reducedArea;

        public event PropertyChangedEventHandler PropertyChanged;

        public TimeValue DwellTime
        {
            get => dwellTime;
            set { dwellTime = value; OnPropertyChanged(nameof(DwellTime)); }
        }

        public Rectangle? ReducedArea
        {
            get => reducedArea;
            set { reducedArea = value; OnPropertyChanged(nameof(ReducedArea)); }
        }

        public MeaSettings MeaSettings { get; } = new MeaSettings();

        /// <summary>
        /// Takes every value of the other parameters; the two share no object afterwards.
        /// </summary>
        public void CopyFrom(ISemAcquisitionParameters other)
        {
            DwellTime = other.DwellTime;
            ReducedArea = other.ReducedArea;
            MeaSettings.NumberOfEnergyLevels = other.MeaSettings.NumberOfEnergyLevels;
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Multi-energy acquisition: how many beam energies each tile is acquired at.
    /// </summary>
    public class MeaSettings
    {
        public int NumberOfEnergyLevels { get; set; } = 1;
    }
}
