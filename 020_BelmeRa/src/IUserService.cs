using System.ServiceModel;
using TWS_Database;

namespace BelmeRa
{
    /// <summary>
    /// The server contract of the user service, as 021's client (BelmeRa.UserServiceClient) calls it: the
    /// operations its callers use, with the same names and actions.
    /// </summary>
    [ServiceContract]
    public interface IUserService
    {
        [OperationContract(Action = "http://tempuri.org/IUserService/TWS_GetMyProfile", ReplyAction = "http://tempuri.org/IUserService/TWS_GetMyProfileResponse")]
        CUserProfile TWS_GetMyProfile(string guidToken);
    }
}
