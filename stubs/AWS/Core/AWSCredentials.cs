// Stand-in for Amazon.Runtime.AWSCredentials (AWS SDK for Unity): base of the credentials a client is built with.
namespace Amazon.Runtime
{
    public abstract class AWSCredentials
    {
    }
}
