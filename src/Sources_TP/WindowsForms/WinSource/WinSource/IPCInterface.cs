using System;
using System.ServiceModel;

namespace IPCInterface
{
    [ServiceContract]
    public interface IS2CMessages
    {
        /// <summary>
        /// Not marked IsOneWay, so each caller waits until the receiver returns or faults.
        /// </summary>
        [OperationContract]
        void CommandInClient(String text);
    }

    [ServiceContract]
    public interface IC2SMessages
    {
        [OperationContract]
        void Register(Guid clientID);

        [OperationContract]
        void DisplayCommandOnServer(String text);
    }
}
