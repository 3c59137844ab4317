/*
 * Keeps one shared instance, built by the static constructor, that exposes a product name and a
 * site flag and raises a change notification only when a set value differs from the stored one.
 */
using AlnoTra.Helper;
using Resources2;

namespace AlnoTra.ViewModels
{
	public class AppVM : VMBase
	{
		protected static AppVM _instance;

		private string _productName;

		private bool _isNxzSite;

		public static AppVM Instance
		{
			get
			{
				return AppVM._instance;
			}
		}

		public string ProductName
		{
			get
			{
				return this._productName;
			}
			set
			{
				if (this._productName != value)
				{
					this._productName = value;
					base.NotifyPropertyChanged<string>(StringTable.L3hoFlcqP6(2282));
				}
			}
		}

		public bool IsSiteEnabled
		{
			get
			{
				return this._isNxzSite;
			}
			set
			{
				if (this._isNxzSite != value)
				{
					this._isNxzSite = value;
					base.NotifyPropertyChanged<bool>(StringTable.L3hoFlcqP6(2308));
				}
			}
		}

		public AppVM()
		{
			// The field is set directly rather than through the property, so building the instance
			// raises no change notification.
			this._productName = LanguageHelper.GetString(StringTable.L3hoFlcqP6(822));
		}

		static AppVM()
		{
			AppVM._instance = new AppVM();
		}
	}
}
