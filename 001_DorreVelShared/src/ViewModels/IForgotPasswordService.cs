/*
 * One async call taking a username and returning an untyped ApiResult.
 */
using System.Threading.Tasks;
using SOLRANEX.Core.Services.Api;

namespace DorreVel.Shared.ViewModels
{
    public interface IForgotPasswordService
    {
        Task<ApiResult> ForgotPasswordCall(string username);
    }
}
