/*
 * Loads the current user's monitoring zones into a bindable list and opens a per-area page when
 * one is picked. Init awaits InitAsync, which shows a loading indicator and asks IDataManager for
 * the zones of AppSettings.UserId. It wraps at most the first four zones in SelectedItemModel
 * entries that carry their list index. Choosing an entry casts it back to MonitoringArea, stores a
 * name built from the area in AppSettings.MonitorAreaName, and pushes OffendersInThisAreaPageModel
 * with the area and its index.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GarneTec.BL;
using GarneTec.BL.Interfaces;
using GarneTec.Helpers;
using GarneTec.Models;
using GarneTec.Resources;
using GarneTec.Services.DTOs;
using Xamarin.Forms;

namespace GarneTec.PageModels
{
	public class MonitoringAreasPageModel : BasePageModel
	{
		private readonly IDataManager _dataManager;

		#region Fields

		private string _title;

		private ObservableCollection<SelectedItemModel> _areas;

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

		public ObservableCollection<SelectedItemModel> Areas
		{
			get => _areas;
			set
			{
				if (Equals(_areas, value))
				{
					return;
				}

				_areas = value;
				RaisePropertyChanged(nameof(Areas));
			}
		}

		#endregion

		#region Commands

		/// <summary>
		/// Each read of these expression-bodied properties builds a new command object.
		/// </summary>
		public ICommand OpenUpdateMyZonesURLCommand => SingleExecutionCommand.FromFunc(ExecuteOpenUpdateMyZonesURLCommand, 20);

		public ICommand OpenAreaCommand => SingleExecutionCommand.FromFunc<SelectedItemModel>(ExecuteOpenAreaCommandAsync, 400);

		#endregion

		#region constructors

		public MonitoringAreasPageModel(IDataManager dataManager)
		{
			AppSettings.PageName = "Monitoring_Area_Home";
			_dataManager = dataManager;
		}

		#endregion

		#region overrides

		public override async void Init(object initData)
		{
			await InitAsync();
		}

		#endregion

		#region private

		private async Task InitAsync()
		{
			Title = "Monitoring Areas";
			ShowLoading(GarneTecRes.LoadingAreas);
			// Areas is reset to an empty collection before the fetch, so a repeated Init does not
			// show the previous list while loading.
			Areas = new ObservableCollection<SelectedItemModel>();
			var (result, error, monitoringZones) = await _dataManager.GetMonitoringZonesAsync(AppSettings.UserId);
			// If monitoringZones is null, the null-conditional Count gives null, and null > 0 is
			// false, so a null list, like an empty one, goes to the alert branch even when result
			// is true.
			if (result && monitoringZones?.Count > 0)
			{
				HideLoading();
				var listAreas = new ObservableCollection<SelectedItemModel>();
				// Only the first four zones are kept: with six zones, entries with indexes 0 to 3
				// are built.
				var monitoringZonesModels = monitoringZones.Take(4).ToList();

				for (int i = 0; i < monitoringZonesModels.Count; i++)
				{
					listAreas.Add(new SelectedItemModel(monitoringZonesModels[i], monitoringZonesModels[i].Nickname, false, i));
				}

				// The list is built separately and assigned once, so the Areas change is raised a
				// single time instead of once per added item.
				Areas = listAreas;
			}
			else
			{
				HideLoading();
				await CoreMethods.DisplayAlert(CommonRes.Notification, error, CommonRes.OK);
			}
		}

		private Task ExecuteOpenUpdateMyZonesURLCommand()
		{
			CollectDataToFirebase("Update_My_Monitoring_Areas");
			Device.OpenUri(new Uri(GarneTecRes.UpdateMyZonesUrl));
			// Returns an already completed task so the synchronous body fits the task-returning
			// signature that FromFunc takes.
			return Task.FromResult(0);
		}

		private async Task ExecuteOpenAreaCommandAsync(SelectedItemModel selectedModel)
		{
			// The cast relies on Item holding a MonitoringArea, which is how InitAsync builds
			// every entry.
			var monitoringZone = (MonitoringArea)selectedModel.Item;

			// For example, an Area of 5 gives "Monitoring_Area_5", which is stored and then passed
			// to CollectDataToFirebase.
			AppSettings.MonitorAreaName = string.Format("Monitoring_Area_{0}", monitoringZone.Area);
			CollectDataToFirebase(AppSettings.MonitorAreaName);
			await CoreMethods.PushPageModel<OffendersInThisAreaPageModel>(new Tuple<MonitoringArea, int>(monitoringZone, selectedModel.Number));
		}

		#endregion
	}
}
