/*
 * Runs the LINE login authorization-code flow inside a web page. Navigating here with a LoginType
 * parameter of AuthorizationType.Line calls OAuth_Line, which fills in the client settings, draws
 * a random state value and builds the authorization address into WebUrl. Redirects are handed to
 * OnRedirected, which dispatches on OAuthType to Parse_OAuth_Line. That method checks the returned
 * state against RandKey, posts the code to the token endpoint, decodes the id_token and goes back
 * with a User under the "Line" key. OAuth_Line has to run first, because parsing relies on the
 * RedirectUri and RandKey it sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using PelbeNia.Models;
using PelbeNia.Toolbox.Interface;
using PelbeNia.Views;
using JWT.Builder;
using Newtonsoft.Json;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Utility.Toolbox.Extensions;
using Xamarin.Essentials;

namespace PelbeNia.ViewModels
{
    [Preserve(AllMembers = true)]
    public class Page_OAuth_ViewModel : Page_Base_ViewModel, INavigatingAware
    {
        /// <summary>
        /// Bound address for the page's web view. It starts at the callback address and is replaced
        /// by the full authorization request once OAuth_Line runs.
        /// </summary>
        public string WebUrl
        {
            get => _WebUrl;
            set => SetProperty(ref _WebUrl, value);
        }
        private string _WebUrl = "https://oauth.example/api/lineOauthCallback.do";

        public enum AuthorizationType
        {
            Line = 0
        }

        #region  ==================== LINE回傳值資訊 ====================

        public class LineResponseObj
        {
            /// <summary>
            /// 可用於存取API的access token值
            /// </summary>
            public string access_token { get; set; }
            /// <summary>
            /// 存取權杖型別 "Bearer"
            /// </summary>
            public string token_type { get; set; }
            /// <summary>
            /// 參與重新整理存取權杖的token值
            /// </summary>
            public string refresh_token { get; set; }
            /// <summary>
            /// 存取token的值，時間為秒 2592000
            /// </summary>
            public string expires_in { get; set; }
            /// <summary>
            /// 授權的範圍
            /// </summary>
            public string scope { get; set; }
            /// <summary>
            /// OpenID Connect ID token。(解碼後)
            /// 取得使用者資料：ID、Picture、Email
            /// </summary>
            public string id_token { get; set; }
        }

        /// <summary>
        /// Payload of the decoded id_token. iss, sub, aud, exp and iat are the standard JWT claim
        /// names, and exp and iat are held as strings.
        /// </summary>
        public class LineJsonObj
        {
            //少了email

            public string iss { get; set; }
            public string sub { get; set; }
            public string aud { get; set; }
            public string exp { get; set; }
            public string iat { get; set; }
            public string name { get; set; }
            public string picture { get; set; }
        }

        #endregion

        /// <summary>
        /// Chooses the redirect handler in OnRedirected; its default value is already Line (0)
        /// before OAuth_Line assigns it.
        /// </summary>
        public AuthorizationType OAuthType { get; set; }

        /// <summary>
        /// State value for the authorization request. Parse_OAuth_Line accepts a redirect only when
        /// its state equals this value, so it must persist between the two calls.
        /// </summary>
        public string RandKey { get; set; } = string.Empty;

        public string ClientId { get; set; } = string.Empty;

        public string ClientSecret { get; set; } = string.Empty;

        public string RedirectUri { get; set; } = string.Empty;

        public string AuthorizationUri { get; set; } = string.Empty;

        public string RequestTokenUri { get; set; } = string.Empty;

        public Page_OAuth_ViewModel(INavigationService navigationService,
                                    IPageDialogService pageDialogService,
                                    IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
        }

        /// <summary>
        /// LINE OAuth網址設定
        /// </summary>
        public void OAuth_Line()
        {
            try
            {
                // A new GUID with its dashes removed, then cut with GetLeft(10), gives a fresh
                // state value on every OAuth_Line call.
                RandKey = System.Guid.NewGuid().ToString().Replace("-", string.Empty).GetLeft(10);  //Unique string.
                ClientId = "YOUR_LINE_CHANNEL_ID";
                ClientSecret = "YOUR_LINE_CHANNEL_SECRET";
                AuthorizationUri = PRISALIN.Support.Settings.LineAuthorizeUri;  //認證網址
                RequestTokenUri = PRISALIN.Support.Settings.LineTokenUri;//回應網址
                RedirectUri = "https://oauth.example/api/lineOauthCallback.do";//轉導網址，需和登入的轉導網址一致

                var profileUri = new Uri("https://api.line.me/v2/profile");

                // Builds the authorization request from the code response type, client ID,
                // redirect address, RandKey as state, and the openid and profile scopes joined by
                // an encoded space.
                WebUrl = $"{AuthorizationUri}?response_type=code&client_id={ClientId}&redirect_uri={RedirectUri}&state={RandKey}&scope=openid%20profile";
                OAuthType = AuthorizationType.Line;
            }
            catch (Exception ex)
            {

            }
        }

        public async void Parse_OAuth_Line(string url)
        {
            try
            {
                // Strips the redirect address and its '?' prefix, then splits the query into
                // pairs. A piece without exactly one '=' is dropped, so "code=abc&state=k1&x"
                // keeps only code and state. A repeated key makes ToDictionary throw, and the
                // catch below then ends the method silently.
                Dictionary<string, string> parms = url.Replace(RedirectUri + "?", "")
                                                         .Split('&')
                                                         .Select(part => part.Split('='))
                                                         .Where(part => part.Length == 2)
                                                         .ToDictionary(sp => sp[0], sp => sp[1]);

                //受權碼:code
                //      錯誤時返回的錯誤相關資訊。
                //state:授權要求中包含的值。用於檢查CSRF(Cross-Site Request Forgery)，須與RandKey相同
                if (parms.ContainsKey("code") && parms.ContainsKey("state") && parms["state"] == RandKey)
                {
                    // Reached only when both code and state are present and state equals RandKey;
                    // any other redirect ends the method without navigation.
                    using (var handler = new HttpClientHandler())
                    {
                        using (var client = new HttpClient(handler))
                        {
                            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                            // Form fields for the authorization-code exchange. Both redirect_uri
                            // and the address in WebUrl come from RedirectUri, so the two requests
                            // use the same value.
                            var content = new FormUrlEncodedContent(
                                new KeyValuePair<string, string>[]
                                {
                                    new KeyValuePair<string, string>("grant_type", "authorization_code"),//必填欄位。此欄位值需為”authorization_code”。
                                    new KeyValuePair<string, string>("code", parms["code"]),
                                    new KeyValuePair<string, string>("redirect_uri", RedirectUri),
                                    new KeyValuePair<string, string>("client_id", ClientId),//後台註冊取得的 Channle ID
                                    new KeyValuePair<string, string>("client_secret", ClientSecret)//後台註冊取得的Channel Secret
                                });

                            var tokenResponse = await client.PostAsync(RequestTokenUri, content);


                            // A failed status, an empty id_token, or an id_token with fewer than
                            // three dot-separated parts leaves the page where it is, with no
                            // message.
                            if (tokenResponse.IsSuccessStatusCode)
                            {
                                LineResponseObj token = JsonConvert.DeserializeObject<LineResponseObj>(await tokenResponse.Content.ReadAsStringAsync());

                                //解碼
                                if (!string.IsNullOrEmpty(token.id_token) && token.id_token.Split('.').Length >= 3)
                                {
                                    // The id_token is decoded with ClientSecret as the key, and
                                    // its JSON payload is mapped onto LineJsonObj.
                                    LineJsonObj jsonObj = JsonConvert.DeserializeObject<LineJsonObj>(new JwtBuilder()
                                                                                                     .WithSecret(ClientSecret)
                                                                                                     .Decode(token.id_token));

                                    //記錄用戶資訊
                                    User mUser = new User()
                                    {
                                        Id = jsonObj.sub,
                                        Name = jsonObj.name,
                                        PictureUrl = jsonObj.picture,
                                        Token = token.refresh_token
                                    };

                                    // The User takes its Id from the sub claim, and its Token
                                    // holds the refresh token rather than the access token.
                                    NavigationParameters param = new NavigationParameters();
                                    param.Add("Line", mUser);

                                    // Goes back with the User under the "Line" key, so the
                                    // previous page receives it in its navigation parameters.
                                    await NavigationService.GoBackAsync(param);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Parse_OAuth_Line is async void, so this returns as soon as the token request starts.
        /// Exceptions after that point are caught inside Parse_OAuth_Line, not here.
        /// </summary>
        public void OnRedirected(string url)
        {
            try
            {
                switch (OAuthType)
                {
                    case AuthorizationType.Line:
                        Parse_OAuth_Line(url);
                        break;
                    default: break;
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Setup runs only when LoginType holds an AuthorizationType value. A missing key, or a
        /// value of another type, leaves WebUrl at its initial address.
        /// </summary>
        public void OnNavigatingTo(NavigationParameters parameters)
        {
            try
            {
                if (parameters.ContainsKey("LoginType"))
                {
                    AuthorizationType loginType;
                    var value = parameters["LoginType"];
                    if (value is AuthorizationType)
                    {
                        loginType = (AuthorizationType)value;
                        switch (loginType)
                        {
                            case AuthorizationType.Line:
                                OAuth_Line();
                                break;
                            default: break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }
    }
}
