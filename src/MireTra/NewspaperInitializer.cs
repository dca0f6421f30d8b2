/*
 * Opens and closes the newspaper panel. Open records the requested type, then builds NewspaperData
 * whose cover path and view strategy depend on that type. It adds the hospital name and the close
 * callback, passes the data to the controller, and finally asks UIManager to show the panel.
 */
using UnityEngine;
using UnityEngine.Events;
using Hospital;
using MyBeautyFactory;

namespace MireTra
{
    public class NewspaperInitializer : UIInitializer
    {
        [SerializeField] NewspaperController newspaperController;

        NewspaperType _type;

        public void Open(NewspaperType type, UnityAction onClose)
        {
            _type = type;
            Initialize(onClose);
        }


        void Initialize(UnityAction onClose)
        {
            NewspaperData newspaperData = new NewspaperData();

            switch (_type)
            {
                case NewspaperType.Info:
                    newspaperData = new NewspaperData()
                    {
                        FrontCoverPath = "newspaperCoverInfo",
                        ViewStrategy = new InfoNewspaperViewStrategy()
                    };
                    break;
                // Every type other than Info gets the stars cover and stars layout.
                default:
                    newspaperData = new NewspaperData()
                    {
                        FrontCoverPath = "newspaperCoverStars",
                        ViewStrategy = new StarsNewspaperViewStrategy()
                    };
                    break;
            }

            newspaperData.SpaName = GameState.Get().HospitalName;
            newspaperData.CloseAction = onClose;

            newspaperController.Initialize(newspaperData);
            UIManager.onShowPanel(UiPanel.Newspaper);
        }

        public override void Exit()
        {

            // Only closes the panel. The close callback stored in the data is wired to the close
            // button and is not called here.
            UIManager.onClosePanel(UiPanel.Newspaper);
        }
    }
}
