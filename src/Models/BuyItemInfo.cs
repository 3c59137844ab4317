/*
 * Tracks a product's purchase data: its ProductInfo, ProductPermission and activation state. Each
 * setter calls RaisePropertyChanged with the property's public name, and only when the value
 * changes.
 */
using System.Windows;
using AlnoTra.Enum;
using AlnoTra.Helper;
using CommonRegister.Models.HttpJsons;
using TS.MvvmLight;

namespace AlnoTra.Models
{
    public class BuyItemInfo : BindBase
    {
        /// <summary>
        /// Pid is read through ProductInfo, so it is only meaningful once ProductInfo is assigned.
        /// Unlike in BaseItem, no state here is shared by Pid.
        /// </summary>
        public int Pid => ProductInfo.Pid;

        protected ProductInfo _productInfo;
        public ProductInfo ProductInfo
        {
            get => _productInfo;
            set
            {
                if (_productInfo != value)
                {
                    _productInfo = value;
                    RaisePropertyChanged("ProductInfo");
                }
            }
        }

        protected ProductPermission _productPermission;
        public ProductPermission ProductPermission
        {
            get => _productPermission;
            set
            {
                if (_productPermission != value)
                {
                    _productPermission = value;
                    RaisePropertyChanged("ProductPermission");
                }
            }
        }

        protected ActivatedState _activatedState;
        public ActivatedState ItemActivatedState
        {
            get => _activatedState;
            set
            {
                if (_activatedState != value)
                {
                    _activatedState = value;
                    RaisePropertyChanged("ItemActivatedState");
                }
            }
        }

        public BuyItemInfo()
        {
            // This is set on the field rather than the property, so constructing an item raises no
            // notification. The item starts as Inactivated until assigned otherwise.
            _activatedState = ActivatedState.Inactivated;
        }
    }
}
