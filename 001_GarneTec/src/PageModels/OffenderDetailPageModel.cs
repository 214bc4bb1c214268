/*
 * Holds the display fields for one offender's detail view and fills them from a NearbyOffender or
 * an Offender passed in at navigation. Each property setter returns early when the value is equal,
 * comparing strings ordinally and the double exactly. Otherwise it stores the value and raises a
 * change for its own name, so bindings refresh only on real changes. Init copies each text field
 * through ValueOrUnknown and builds PhotoOffenderName by putting the offender id into a resource
 * format string. Offense also drives CustomFormattedText, a two-span "Charge:" label that is
 * rebuilt on every read.
 */
using System;
using GarneTec.Resources;
using GarneTec.Services.DTOs;
using Xamarin.Forms;

namespace GarneTec.PageModels
{
	public class OffenderDetailPageModel : BaseMapPageModel
	{
		#region Fields

		/// <summary>
		/// Backing fields for the bound properties. Every field is a display string except
		/// _distance, which Init in this class does not set.
		/// </summary>
		private double _distance;
		private string _offenderID;
		private string _name;
		private string _city;
		private string _address;
		private string _zipcode;
		private string _state;
		private string _createDate;

		private string _gender;
		private string _race;
		private string _age;
		private string _height;
		private string _weight;
		private string _build;
		private string _skin;
		private string _hair;
		private string _eye;

		private string _photoOffenderName;
		private string _offense;


		#endregion

		#region Properties

		public double Distance
		{
			get => _distance;
			set
			{
				// Exact double comparison: any different value, however small, stores and raises a
				// change.
				if (_distance == value)
				{
					return;
				}

				_distance = value;
				RaisePropertyChanged(nameof(Distance));
			}
		}

		public string OffenderID
		{
			get => _offenderID;
			set
			{
				if (string.Equals(_offenderID, value, StringComparison.Ordinal))
				{
					return;
				}

				_offenderID = value;
				RaisePropertyChanged(nameof(OffenderID));
			}
		}

		public string Name
		{
			get => _name;
			set
			{
				if (string.Equals(_name, value, StringComparison.Ordinal))
				{
					return;
				}

				_name = value;
				RaisePropertyChanged(nameof(Name));
			}
		}

		public string City
		{
			get => _city;
			set
			{
				if (string.Equals(_city, value, StringComparison.Ordinal))
				{
					return;
				}

				_city = value;
				RaisePropertyChanged(nameof(City));
			}
		}

		public string Address
		{
			get => _address;
			set
			{
				if (string.Equals(_address, value, StringComparison.Ordinal))
				{
					return;
				}

				_address = value;
				RaisePropertyChanged(nameof(Address));
			}
		}

		public string ZipCode
		{
			get => _zipcode;
			set
			{
				if (string.Equals(_zipcode, value, StringComparison.Ordinal))
				{
					return;
				}

				_zipcode = value;
				RaisePropertyChanged(nameof(ZipCode));
			}
		}

		public string State
		{
			get => _state;
			set
			{
				if (string.Equals(_state, value, StringComparison.Ordinal))
				{
					return;
				}

				_state = value;
				RaisePropertyChanged(nameof(State));
			}
		}

		public string CreateDate
		{
			get => _createDate;
			set
			{
				if (string.Equals(_createDate, value, StringComparison.Ordinal))
				{
					return;
				}

				_createDate = value;
				RaisePropertyChanged(nameof(CreateDate));
			}
		}

		public string Gender
		{
			get => _gender;
			set
			{
				if (string.Equals(_gender, value, StringComparison.Ordinal))
				{
					return;
				}

				_gender = value;
				RaisePropertyChanged(nameof(Gender));
			}

		}

		public string Race
		{
			get => _race;
			set
			{
				if (string.Equals(_race, value, StringComparison.Ordinal))
				{
					return;
				}

				_race = value;
				RaisePropertyChanged(nameof(Race));
			}
		}

		public string Age
		{
			get => _age;
			set
			{
				if (string.Equals(_age, value, StringComparison.Ordinal))
				{
					return;
				}

				_age = value;
				RaisePropertyChanged(nameof(Age));
			}
		}

		public string Height
		{
			get => _height;
			set
			{
				if (string.Equals(_height, value, StringComparison.Ordinal))
				{
					return;
				}

				_height = value;
				RaisePropertyChanged(nameof(Height));
			}
		}

		public string Weight
		{
			get => _weight;
			set
			{
				if (string.Equals(_weight, value, StringComparison.Ordinal))
				{
					return;
				}

				_weight = value;
				RaisePropertyChanged(nameof(Weight));
			}
		}

		public string Build
		{
			get => _build;
			set
			{
				if (string.Equals(_build, value, StringComparison.Ordinal))
				{
					return;
				}

				_build = value;
				RaisePropertyChanged(nameof(Build));
			}
		}

		public string Skin
		{
			get => _skin;
			set
			{
				if (string.Equals(_skin, value, StringComparison.Ordinal))
				{
					return;
				}

				_skin = value;
				RaisePropertyChanged(nameof(Skin));
			}
		}

		public string Hair
		{
			get => _hair;
			set
			{
				if (string.Equals(_hair, value, StringComparison.Ordinal))
				{
					return;
				}

				_hair = value;
				RaisePropertyChanged(nameof(Hair));
			}
		}

		public string Eye
		{
			get => _eye;
			set
			{
				if (string.Equals(_eye, value, StringComparison.Ordinal))
				{
					return;
				}

				_eye = value;
				RaisePropertyChanged(nameof(Eye));
			}
		}

		public string PhotoOffenderName
		{
			get => _photoOffenderName;
			set
			{
				if (string.Equals(_photoOffenderName, value, StringComparison.Ordinal))
				{
					return;
				}

				_photoOffenderName = value;
				RaisePropertyChanged(nameof(PhotoOffenderName));
			}
		}

		public string Offense
		{
			get => _offense;
			set
			{
				if (string.Equals(_offense, value, StringComparison.Ordinal))
				{
					return;
				}

				_offense = value;
				// CustomFormattedText has no backing field and is computed from Offense, so its
				// change is raised here as well. Both changes are raised after _offense is
				// assigned, so either handler reads the new text.
				RaisePropertyChanged(nameof(CustomFormattedText));
				RaisePropertyChanged(nameof(Offense));
			}
		}

		/// <summary>
		/// A new FormattedString is built on every get: a fixed "Charge: " span followed by the
		/// current Offense, both at size 12.
		/// </summary>
		public FormattedString CustomFormattedText
		{
			get
			{
				return new FormattedString
				{
					Spans =
					{
						new Span
						{
							// Device.OnPlatform takes the iOS, Android and Windows Phone values in
							// that order, so the named font applies only on iOS and the other
							// platforms get null, the default family.
							Text = "Charge: ",
							FontFamily=Device.OnPlatform("MyriadPro-Semibold",null,null),
							FontSize=12,
						},

						new Span
						{
							Text = Offense,
							FontFamily=Device.OnPlatform("MyriadPro-Regular",null,null),
							FontSize=12,
						}
					}
				};
			}
		}

		#endregion

		public override void Init(object initData)
		{
			// A NearbyOffender is matched first. Any other value is cast to Offender: a different
			// type throws InvalidCastException, and null passes the cast but throws
			// NullReferenceException at data.Name.
			if (initData is NearbyOffender offender)
			{
				// Every text field goes through ValueOrUnknown, so the view shows "unknown" instead
				// of a blank for missing data.
				Name = ValueOrUnknown(offender.Name);
				City = ValueOrUnknown(offender.City);
				Address = ValueOrUnknown(offender.Address);
				Offense = ValueOrUnknown(offender.Offense);
				ZipCode = ValueOrUnknown(offender.ZipCode);
				State = ValueOrUnknown(offender.State);
				Age = ValueOrUnknown(offender.Age);
				Gender = ValueOrUnknown(offender.Gender);
				Race = ValueOrUnknown(offender.Race);
				Height = ValueOrUnknown(offender.Height);
				Weight = ValueOrUnknown(offender.Weight);
				Build = ValueOrUnknown(offender.Build);
				Skin = ValueOrUnknown(offender.Skin);
				Hair = ValueOrUnknown(offender.Hair);
				Eye = ValueOrUnknown(offender.Eye);
				CreateDate = ValueOrUnknown(offender.CreateDate);
				// The id is not passed through ValueOrUnknown, and string.Format writes a null id
				// as an empty string. The OffenderID property itself is not set by Init.
				PhotoOffenderName = string.Format(GarneTecRes.PhotoOffenderUrl, offender.OffenderID);
			}
			else
			{
				// This branch sets the same properties in the same order as the NearbyOffender
				// branch, reading them from an Offender instead.
				var data = (Offender)initData;
				Name = ValueOrUnknown(data.Name);
				City = ValueOrUnknown(data.City);
				Address = ValueOrUnknown(data.Address);
				Offense = ValueOrUnknown(data.Offense);
				ZipCode = ValueOrUnknown(data.ZipCode);
				State = ValueOrUnknown(data.State);
				Age = ValueOrUnknown(data.Age);
				Gender = ValueOrUnknown(data.Gender);
				Race = ValueOrUnknown(data.Race);
				Height = ValueOrUnknown(data.Height);
				Weight = ValueOrUnknown(data.Weight);
				Build = ValueOrUnknown(data.Build);
				Skin = ValueOrUnknown(data.Skin);
				Hair = ValueOrUnknown(data.Hair);
				Eye = ValueOrUnknown(data.Eye);
				CreateDate = ValueOrUnknown(data.CreateDate);
				PhotoOffenderName = string.Format(GarneTecRes.PhotoOffenderUrl, data.OffenderID);
			}
		}

		/// <summary>
		/// Returns the display string: "unknown" for null or empty input, otherwise the input
		/// unchanged.
		/// </summary>
		private string ValueOrUnknown(string str)
		{
			// Only null and "" are replaced: a string of spaces, such as " ", is returned
			// unchanged and shows as blank.
			return string.IsNullOrEmpty(str) ? "unknown" : str;
		}
	}
}
