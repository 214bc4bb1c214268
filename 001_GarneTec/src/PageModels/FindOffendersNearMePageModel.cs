using System;
using System.Collections.ObjectModel;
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
    /// Shows the offenders around the device's position; the map, list and row commands are the
    /// location search's.
    /// </summary>
    public class FindOffendersNearMePageModel : OffenderSearchByLocationPageModel
    {
        #region Fields
        private readonly IDataManager _dataManager;

        /// <summary>
        /// The base class cannot be made to raise its own event from here; the page subscribes
        /// through this type.
        /// </summary>
        public new event EventHandler OffendersLoaded;
        #endregion

        #region Constructors
        public FindOffendersNearMePageModel(IDataManager dataManager) : base(dataManager)
        {
            AppSettings.PageName = "Find_Offenders_Near_Me_Home";
            _dataManager = dataManager;
        }
        #endregion

        #region Overrides
        public override async void Init(object initData)
        {
            await InitAsync();
        }
        #endregion

        #region Methods
        private async Task InitAsync()
        {
            ShowLoading(GarneTecRes.SearchOffenders);
            // A null position has already been reported to the user.
            var location = await GetCurrentLocationAsync();
            if (location == null)
            {
                HideLoading();
                return;
            }

            MapCenterPosition = new Position(location.Latitude, location.Longitude);
            HomePin = new HomePin
            {
                Label = "You are here",
                Position = MapCenterPosition
            };

            var (isSuccessful, error, offenders) = await _dataManager.GetOffendersByProximityAsync(location.Latitude, location.Longitude);
            if (isSuccessful)
            {
                // An empty result leaves the list empty, and the LIST tab then says none were found.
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
