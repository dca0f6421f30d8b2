using Hospital;
using Hospital.TreatmentRoomHelpRequest;
using Hospital.TreatmentRoomHelpRequest.Backend;

namespace Transactions
{
    /// <summary>
    /// The game's queues of transactions still to be carried out, one controller per kind.
    /// </summary>
    public class TransactionManager
    {
        private static TransactionManager instance;

        public static TransactionManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TransactionManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Help requests for treatment rooms waiting to be posted.
        /// </summary>
        public readonly TransactionController<TreatmentHelpPackageModel> addRequestInTreatmentRoomTransactionController =
            new TransactionController<TreatmentHelpPackageModel>("AddRequestInTreatmentRoom");
    }
}
