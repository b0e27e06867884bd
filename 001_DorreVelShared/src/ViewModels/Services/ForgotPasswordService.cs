/*
 * Sends a password-reset request: it posts the given username as the "email" form field to
 * user/forgot and wraps the reply in an ApiResult. That result succeeds only on HTTP status 200
 * and carries the reply's messages as a read-only list.
 */
using SOLRANEX.Core.Services.Api;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace DorreVel.Shared.ViewModels.Services
{
    public class ForgotPasswordService : AApiService, IForgotPasswordService
    {
        public override Type IService => typeof(IForgotPasswordService);

        public async Task<ApiResult> ForgotPasswordCall(string username)
        {
            var _FormData = new Dictionary<string, string> { { "email", username } };
            var _Result = await PostAsync("user/forgot", _FormData);

            return new ApiResult(_Result.StatusCode == 200, _Result.Messages.AsReadOnly());
        }
    }
}
