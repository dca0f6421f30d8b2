/*
 * Public-field data for the no-connection popup: problem type, view strategy and the two button
 * callbacks. A null contact callback makes the strategy hide the contact button.
 */
using UnityEngine.Events;
using MyBeautyFactory;

namespace MireTra
{
    public class NoInternetConnectionPopupData
    {
        public NoInternetConnectionPoupType popupType;
        public NoInternetConnectionPopupStrategy viewStrategy;
        public UnityAction reloadButtonOnClickAction;
        public UnityAction contactButtonOnClickAction;
    }
}
