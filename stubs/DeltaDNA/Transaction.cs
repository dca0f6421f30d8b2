// Stand-in for DeltaDNA.Transaction (DeltaDNA SDK): the "transaction" event with its products and receipt fields.
namespace DeltaDNA
{
    public class Transaction : GameEvent<Transaction>
    {
        public Transaction(string name, string type, Product productsReceived, Product productsSpent) : base("transaction")
        {
            AddParam("transactionName", name);
            AddParam("transactionType", type);
            AddParam("productsReceived", productsReceived);
            AddParam("productsSpent", productsSpent);
        }

        public Transaction SetProductId(string productId)
        {
            return AddParam("productID", productId);
        }

        public Transaction SetServer(string server)
        {
            return AddParam("transactionServer", server);
        }

        public Transaction SetReceipt(string receipt)
        {
            return AddParam("transactionReceipt", receipt);
        }

        public Transaction SetReceiptSignature(string receiptSignature)
        {
            return AddParam("transactionReceiptSignature", receiptSignature);
        }
    }
}
