using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;
using GarneTec.BL;
using GarneTec.BL.Interfaces;
using GarneTec.Models;
using GarneTec.Resources;
using GarneTec.Services.DTOs;
using Xamarin.Forms.Maps;

namespace GarneTec.PageModels
{
    /// <summary>
    /// Shows the offenders around one of the user's monitoring areas; the map, list and row
    /// commands are the location search's.
    /// </summary>
    public class OffendersInThisAreaPageModel : OffenderSearchByLocationPageModel
    {
        #region Fields
        private readonly IDataManager _dataManager;
        private string _title;

        /// <summary>
        /// The base class cannot be made to raise its own event from here; the page subscribes
        /// through this type.
        /// </summary>
        public new event EventHandler OffendersLoaded;
        #endregion

        #region Constructors
        public OffendersInThisAreaPageModel(IDataManager dataManager) : base(dataManager)
        {
            AppSettings.PageName = "Offenders_In_This_Area_Home";
            _dataManager = dataManager;
        }
        #endregion

        #region Properties
        public string Title
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal))
                {
                    return;
                }

                _title = value;
                RaisePropertyChanged(nameof(Title));
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Takes the area with its position in the areas list.
        /// </summary>
        public override async void Init(object initData)
        {
            await InitAsync(((Tuple<MonitoringArea, int>)initData).Item1);
        }
        #endregion

        #region Methods
        private async Task InitAsync(MonitoringArea area)
        {
            Title = area.Nickname;
            MapCenterPosition = new Position(double.Parse(area.Latitude, CultureInfo.InvariantCulture), double.Parse(area.Longitude, CultureInfo.InvariantCulture));
            HomePin = new HomePin
            {
                Label = area.Nickname,
                Position = MapCenterPosition
            };

            ShowLoading(GarneTecRes.SearchOffenders);
            var (isSuccessful, error, offenders) = await _dataManager.GetOffendersByMonitoringAreaAsync(area.Latitude, area.Longitude);
            if (isSuccessful)
            {
                Offenders = new ObservableCollection<NearbyOffender>(offenders);
                OffendersLoaded?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                await CoreMethods.DisplayAlert(CommonRes.Notification, error, CommonRes.OK);
            }

            HideLoading();
        }
        #endregion
    }
}
