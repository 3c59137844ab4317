/*
 * Holds what a purchase view binds for one product: its ProductInfo, its permission and its
 * activation state. Each of these raises a change notification only when it is replaced with a
 * different value. Pid reads through ProductInfo, so ProductInfo must be set first.
 */
using System.Xml.Serialization;
using CommonRegister.Enums;
using CommonRegister.Models;
using CommonRegister.Models.HttpJsons;
using TS.MvvmLight;

namespace AlnoTra.Models
{
    public class BuyItemInfo : BindBase
    {
        public int Pid
        {
            get { return ProductInfo.Pid; }
        }

        protected ProductInfo _productInfo;

        public ProductInfo ProductInfo
        {
            get { return _productInfo; }
            set
            {
                if (_productInfo == value)
                {
                    return;
                }
                _productInfo = value;
                RaisePropertyChanged("ProductInfo");
            }
        }

        protected ProductPermission _productPermission;

        public ProductPermission ProductPermission
        {
            get { return _productPermission; }
            set
            {
                // Uses the != operator of ProductPermission, which compares references unless that
                // type overloads it.
                if (_productPermission != value)
                {
                    _productPermission = value;
                    RaisePropertyChanged("ProductPermission");
                }
            }
        }


        /// <summary>
        /// Fully qualified to take ActivatedState from AlnoTra.Enum.
        /// </summary>
        protected AlnoTra.Enum.ActivatedState _activatedState;

        public AlnoTra.Enum.ActivatedState ItemActivatedState
        {
            get { return _activatedState; }
            set
            {
                if (_activatedState == value)
                {
                    return;
                }
                _activatedState = value;
                RaisePropertyChanged("ItemActivatedState");
            }
        }

        public BuyItemInfo()
        {
            // Writes the field directly, so a new instance starts Inactivated without raising a
            // notification.
            _activatedState = AlnoTra.Enum.ActivatedState.Inactivated;
        }
    }
}
