/*
 * Builds and sends WeChat template messages, creates MD5-signed links and OAuth binding links, and
 * fetches tokens and ids over HTTP. StartSend gets an access token through gettoken and fills four
 * template fields with trimmed text. It then calls SendMsg, which writes the JSON body by hand and
 * posts it through HttpPostData. GetPage and HttpPostData turn any failure into an empty string.
 * Callers either treat that as failure or return it unchanged. GetBindImage and GetBindUrl also
 * store their user in the shared uid field, which therefore holds the last user passed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using Newtonsoft.Json;


namespace GarleVia.CBase
{
    /// <summary>
    /// One template field: type is the key written into the data object, value its text, and color
    /// its display colour, such as #173177.
    /// </summary>
    public class datainfo
    {
        public string type { get; set; }

        public string value { get; set; }

        public string color { get; set; }
    }

    /// <summary>
    /// Mirrors the errcode, errmsg and msgid fields of a template-send reply.
    /// </summary>
    public class msgresult
    {
        /// <summary>
        /// 错误码
        /// </summary>
        public int errcode { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string errmsg { get; set; }

        /// <summary>
        /// 消息id
        /// </summary>
        public int msgid { get; set; }
    }
    /// <summary>
    /// Sends template messages and builds signed and OAuth links. All HTTP calls go through GetPage
    /// and HttpPostData, which return raw response text or "".
    /// </summary>
    public class wxapi
    {
        /// <summary>
        /// 发送消息处理
        /// </summary>
        /// <param name="accesstoken">调用凭证</param>
        /// <param name="openId">用户标识</param>
        /// <param name="tempid">模板id</param>
        /// <param name="data">模板消息内容 key-value</param>
        /// <returns></returns>
        public bool SendMsg(string accesstoken, string openId, string tempid, List<datainfo> data, string urla)
        {
            // The access token travels as a query parameter, exactly as passed in.
            string url = string.Format("https://api.weixin.qq.com/cgi-bin/message/template/send?access_token={0}", accesstoken);

            // Each value is written as a JSON string, so quotes and backslashes in it stay text.
            string postdata = "{ \"touser\":" + JsonConvert.ToString(openId) + ",\"template_id\":" + JsonConvert.ToString(tempid);
            // urla must not be null; an empty string leaves the url key out, so the message
            // carries no link.
            if (urla != "")
            {
                postdata += " ,\"url\":" + JsonConvert.ToString(urla);
            }
            postdata += ",\"data\":{ ";
            foreach (var da in data)
            {
                // Each field is written as "key":{"value":...,"color":...} followed by a comma.
                // Two fields give "a":{...},"b":{...}, before the trim.
                postdata += JsonConvert.ToString(da.type) + ":{\"value\":" + JsonConvert.ToString(da.value) + ",\"color\":" + JsonConvert.ToString(da.color) + "},";
            }
            // Drops the comma after the last field. With an empty list nothing is dropped, because
            // the text ends in "{ ", which leaves a valid empty data object.
            postdata = postdata.TrimEnd(',');
            postdata += "}}";
            string result = HttpPostData(url, postdata);
            if (result == "")
            {
                return false;
            }
            // Success is a plain text search for "errmsg":"ok", written with no spaces and
            // followed by a comma; the reply is not parsed as JSON.
            if (result.IndexOf("\"errmsg\":\"ok\",") > -1)
            {
                return true;
            }
            else
            {
                
                return false;
            }
        }
        /// <summary>
        /// Wraps the list between a fixed first field and a fixed remark field; first and end must
        /// not be null.
        /// </summary>
        public bool SendMsg(string accesstoken, string openId, string tempid, datainfo first, List<datainfo> data, datainfo end, string urla)
        {
            string url = string.Format("https://api.weixin.qq.com/cgi-bin/message/template/send?access_token={0}", accesstoken);

            // Each value is written as a JSON string, so quotes and backslashes in it stay text.
            string postdata = "{ \"touser\":" + JsonConvert.ToString(openId) + ",\"template_id\":" + JsonConvert.ToString(tempid);
            if (urla != "")
            {
                postdata += " ,\"url\":" + JsonConvert.ToString(urla);
            }
            // first is always written under the key "first", whatever first.type holds. Each list
            // field then adds its own leading comma, so no trimming is needed.
            postdata += ",\"data\":{\"first\":{\"value\":" + JsonConvert.ToString(first.value) + ",\"color\":" + JsonConvert.ToString(first.color) + "}";
            foreach (var da in data)
            {
                postdata += "," + JsonConvert.ToString(da.type) + ":{\"value\":" + JsonConvert.ToString(da.value) + ",\"color\":" + JsonConvert.ToString(da.color) + "}";
            }
            // The remark is the last field, and the three closing braces end remark, data and the
            // root object.
            postdata += ",\"remark\":{\"value\":" + JsonConvert.ToString(end.value) + ",\"color\":" + JsonConvert.ToString(end.color) + "}}}";
            string result = HttpPostData(url, postdata);
            if (result == "")
            {
                return false;
            }
            if (result.IndexOf("\"errmsg\":\"ok\",") > -1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #region 首页url加密
        /// <summary>
        /// 认证查询URL加密
        /// </summary>
        /// <param name="prestr"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public string Sign_OA(string prestr, string key)
        {
            // The signature is the lowercase hex MD5 of prestr followed by key, encoded as UTF-8.
            // The returned link carries prestr unchanged plus &sign=, and the key itself never
            // appears in it.
            string prestrflag = prestr;
            StringBuilder sign = new StringBuilder(32);
            //拼接剩余密钥
            prestr = prestr + key;
            //将url按照特定规则写入MD5 加密

            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] md5bs = md5.ComputeHash(Encoding.UTF8.GetBytes(prestr));
            for (int i = 0; i < md5bs.Length; i++)
            {
                // "x" gives a single digit for bytes below 16, so PadLeft keeps two digits per
                // byte. 0x0a becomes "0a", and the 16 bytes give 32 chars.
                sign.Append(md5bs[i].ToString("x").PadLeft(2, '0'));
            }
            return "http://app.wxpush.example/oa.html?" + prestrflag + "&sign=" + sign.ToString();


        }
        /// <summary>
        /// 微信解除绑定的URL生成
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetDelSnUrl(string userid, string key)
        {
            // The digest is computed as in Sign_OA over userid plus key, but it goes into sn while
            // the plain userid goes into code.
            string prestrflag = userid;
            StringBuilder sign = new StringBuilder(32);
            //拼接剩余密钥
            userid = userid + key;
            //将url按照特定规则写入MD5 加密

            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] md5bs = md5.ComputeHash(Encoding.UTF8.GetBytes(userid));
            for (int i = 0; i < md5bs.Length; i++)
            {
                sign.Append(md5bs[i].ToString("x").PadLeft(2, '0'));
            }
            return "http://wx.wxpush.example/wxmsg.ashx?type=deletopenid&sn=" + sign.ToString() + "&code=" + prestrflag;


        }
        /// <summary>
        /// 微信解除绑定加密
        /// </summary>
        /// <param name="prestr"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public string DelWeixinUrl(string prestr, string key)
        {
            // For the same inputs this returns exactly the same link as Sign_OA.
            string prestrflag = prestr;
            StringBuilder sign = new StringBuilder(32);
            //拼接剩余密钥
            prestr = prestr + key;
            //将url按照特定规则写入MD5 加密

            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] md5bs = md5.ComputeHash(Encoding.UTF8.GetBytes(prestr));
            for (int i = 0; i < md5bs.Length; i++)
            {
                sign.Append(md5bs[i].ToString("x").PadLeft(2, '0'));
            }
            return "http://app.wxpush.example/oa.html?" + prestrflag + "&sign=" + sign.ToString();


        }
        /// <summary>
        /// 首页Url
        /// </summary>
        /// <param name="sn"></param>
        /// <param name="proindex"></param>
        /// <param name="formcode"></param>
        /// <param name="pz04301"></param>
        /// <param name="st00601"></param>
        /// <param name="type"></param>
        /// <param name="express"></param>
        /// <returns></returns>
        public string GetUrl(string sn, int proindex, string formcode, string pz04301, string st00601, string type, string express)
        {
            // An empty sn gives "" instead of a signed link. Otherwise the fields are joined into
            // one query string as they stand and signed by Sign_OA; sn "a" with proindex 3 begins
            // "appid=a&proid=3&fid=19943".
            if (sn == "")
            {
                return "";
            }
            else

            { return Sign_OA("appid=" + sn + "&proid=" +proindex.ToString() + "&fid=19943&keyid=" + pz04301 + "&userid=" + st00601 + "&type=" + type + "&express=" + express, "YOUR_SIGN_KEY"); }
        }
        /// <summary>
        /// Same as the int overload, with proindex already text.
        /// </summary>
        public string GetUrl(string sn, string proindex, string formcode, string pz04301, string st00601, string type, string express)
        {
            if (sn == "")
            {
                return "";
            }
            else

            { return Sign_OA("appid=" + sn + "&proid=" + proindex + "&fid=19943&keyid=" + pz04301 + "&userid=" + st00601 + "&type=" + type + "&express=" + express, "YOUR_SIGN_KEY"); }
        }
        #endregion
        /// <summary>
        /// 发送信息
        /// </summary>
        /// <returns></returns>
        public bool StartSend(string title, string body, string senduser, string remark, string wxopenid, string url, string openid, string tempid, string appid, string secret)
        {
            // Any exception while fetching the token, building the fields or sending becomes
            // false, as does a rejected message.
            try
            {
                //新的消息通知（标题、内容、发文人、发文时间）
                string token = "";
                // An empty appid asks for a token without account details; otherwise appid and
                // secret are sent along. The reply text is used as the token, including "" on
                // failure.
                if (appid == "")
                {
                    token = gettoken();
                }
                else
                {
                    token = gettoken(appid, secret);
                }
                // Returns false without a recipient; the token has already been fetched at this
                // point.
                if (openid == "")
                    return false;
                // Replaces the tempid argument, so every message uses this template, and the field
                // keys below must match it.
                tempid = "YOUR_TEMPLATE_ID";
                List<datainfo> data = new List<datainfo>();
                datainfo data1 = new datainfo();
                data1.color = "#173177";
                data1.type = "thing12";//标题
                // Title and content are cut to at most 20 chars; a null title throws inside
                // ValidateAndTrimString, and the catch turns that into false.
                data1.value = ValidateAndTrimString(title);
                data.Add(data1);

                datainfo data2 = new datainfo();
                data2.color = "#173177";
                data2.type = "thing11";//内容
                // An empty body repeats the title as the content.
                data2.value = ValidateAndTrimString(body == "" ? title : body);
                data.Add(data2);

                datainfo data3 = new datainfo();
                data3.color = "#173177";
                data3.type = "time3";//时间
                // A non-empty remark is used as the time value exactly as given and is not
                // trimmed. Otherwise the current local time is used, in yyyy-MM-dd HH:mm format.
                data3.value = remark == "" ? DateTime.Now.ToString("yyyy-MM-dd HH:mm") : remark;
                data.Add(data3);

                datainfo data4 = new datainfo();
                data4.color = "#173177";
                data4.type = "thing29";//消息发送者
                // senduser is passed through without trimming.
                data4.value = senduser;
                data.Add(data4);
                //发送模板信息
                return SendMsg(token, openid, tempid, data, url);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 验证并裁剪字符串，确保其符合微信消息模板的字数限制
        /// </summary>
        /// <param name="input">输入字符串</param>
        /// <returns>裁剪后的字符串</returns>
        private static string ValidateAndTrimString(string input)
        {
            // 如果字符串超过20个字符，截取前17个字符并添加“...”
            if (input.Length > 20)
            {
                // 17 chars plus "..." make exactly 20, so a 25-char title becomes its first 17
                // chars and "...". Length counts UTF-16 units, so each Chinese character counts as
                // one.
                input = input.Substring(0, 17) + "...";
                return input;
            }
            // 否则直接返回
            else
            {
                return input;
            }

        }
        /// <summary>  
        /// 发送post请求  
        /// </summary> 
        /// <param name="posturl">url</param>  
        /// <param name="postData">Post的数据</param>			 
        /// <returns></returns>  
        private string HttpPostData(string posturl/*请求地址*/, string postData/*提交的数据*/)
        {
            Stream outstream = null;
            Stream instream = null;
            StreamReader sr = null;
            HttpWebResponse response = null;
            HttpWebRequest request = null;
            System.Text.Encoding encoding = System.Text.Encoding.UTF8;
            postData = postData.Replace("\r", "\\r").Replace("\n", "\\n");
            byte[] data = encoding.GetBytes(postData);
            // 准备请求...  
            try
            {
                // 设置参数  
                request = WebRequest.Create(posturl) as HttpWebRequest;
                // A new cookie container on each call, so no cookies carry over between requests.
                CookieContainer cookieContainer = new CookieContainer();
                request.CookieContainer = cookieContainer;
                request.AllowAutoRedirect = true;
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                // ContentLength is the UTF-8 byte count, which exceeds the char count once the
                // text has non-ASCII characters.
                request.ContentLength = data.Length;
                // The body is written before GetResponse, which sends the request and waits for
                // the reply.
                outstream = request.GetRequestStream();
                outstream.Write(data, 0, data.Length);
                outstream.Close();
                //发送请求并获取相应回应数据  
                response = request.GetResponse() as HttpWebResponse;
                //直到request.GetResponse()程序才开始向目标网页发送Post请求  
                instream = response.GetResponseStream();
                sr = new StreamReader(instream, encoding);
                //返回结果网页（html）代码  
                string content = sr.ReadToEnd();
                return content;
            }
            catch (Exception)
            {
                // Any failure, including an HTTP error status that makes GetResponse throw,
                // returns "", which SendMsg treats as failure.
                return string.Empty;
            }
            finally
            {
                // Closing the reader closes the response stream; the response frees the connection.
                if (sr != null) sr.Close();
                if (response != null) response.Close();
            }
        }
        /// <summary>
        /// 获取绑定信息(微信公共号)
        /// </summary>
        /// <param name="user">预留字段，用于绑定信息</param>
        /// <returns></returns>
        public string GetBindImage(string user,string appid)
        {
            // Stores user in uid, then builds an OAuth authorize link whose state is "user|appid".
            // OAuth returns that state to the redirect page along with the code.
            uid = user;
            if (appid == "")
            {
                // An empty appid falls back to the _appid field.
                appid = _appid;
            }
            // HtmlEncode escapes HTML characters such as & and <; this fixed address has none, so
            // it enters the query string as it is.
            string redirect_uri = System.Web.HttpUtility.HtmlEncode("http://wx.wxpush.example/return.aspx");
            string urls = "https://open.weixin.qq.com/connect/oauth2/authorize?appid=" + appid + "&redirect_uri=" + redirect_uri + "&response_type=code&scope=snsapi_userinfo&state=" + uid + "|" + appid + "#wechat_redirect";
            // The complete authorize link is URL-encoded into the data parameter of a second link,
            // and that second link is what is returned.
            string pays = "http://pay.wxpush.example/qrcode.aspx?data=" + System.Web.HttpUtility.UrlEncode(urls);

            return pays;
        }
        /// <summary>
        /// 获取绑定信息(微信公共号)
        /// </summary>
        /// <param name="user">预留字段，用于绑定信息</param>
        /// <returns></returns>
        public string GetBindImage(string user)
        {
            uid = user;
            // Always uses this fixed appid, and state holds only the user, without the "|appid"
            // part.
            string appid = "YOUR_WECHAT_APPID";
            string redirect_uri = System.Web.HttpUtility.HtmlEncode("http://wx.wxpush.example/return.aspx");
            string urls = "https://open.weixin.qq.com/connect/oauth2/authorize?appid=" + appid + "&redirect_uri=" + redirect_uri + "&response_type=code&scope=snsapi_userinfo&state=" + uid + "#wechat_redirect";
            string pays = "http://pay.wxpush.example/qrcode.aspx?data=" + System.Web.HttpUtility.UrlEncode(urls);

            return pays;
        }
        /// <summary>
        /// 获取绑定url(微信公共号)
        /// </summary>
        /// <param name="user">预留字段，用于绑定信息</param>
        /// <returns></returns>
        public string GetBindUrl(string user,string appid)
        {
            // Builds the same authorize link as GetBindImage(user, appid) but returns it directly,
            // without wrapping it in a second link.
            uid = user;
            if(appid=="")
            {
                appid = _appid;
            }
            string redirect_uri = System.Web.HttpUtility.HtmlEncode("http://wx.wxpush.example/return.aspx");
            string urls = "https://open.weixin.qq.com/connect/oauth2/authorize?appid=" + appid + "&redirect_uri=" + redirect_uri + "&response_type=code&scope=snsapi_userinfo&state=" + uid+"|"+appid + "#wechat_redirect";

            return urls;
        }
        /// <summary>
        /// 获取绑定url(微信公共号)
        /// </summary>
        /// <param name="user">预留字段，用于绑定信息</param>
        /// <returns></returns>
        public string GetBindUrl(string user)
        {
            uid = user;
            // Like GetBindImage(user): fixed appid, and state without "|appid".
            string appid = "YOUR_WECHAT_APPID";
            string redirect_uri = System.Web.HttpUtility.HtmlEncode("http://wx.wxpush.example/return.aspx");
            string urls = "https://open.weixin.qq.com/connect/oauth2/authorize?appid=" + appid + "&redirect_uri=" + redirect_uri + "&response_type=code&scope=snsapi_userinfo&state=" + uid + "#wechat_redirect";

            return urls;
        }
        /// <summary>
        /// 获取token
        /// </summary>
        /// <returns></returns>
        public string gettoken(string appid,string secret)
        {
            //调用基础数据模型-获取微信token的接口
            string url = "http://wx.wxpush.example/wxmsg.ashx?type=gettoken" + "&appid=" + appid+"&secret="+secret;
            // appid and secret enter the query string as passed; the raw reply text is returned as
            // the token, or "" on failure.
            string result = GetPage(url);
            return result;
        }
        /// <summary>
        /// 获取Token
        /// </summary>
        /// <returns></returns>

        public string gettoken()
        {
            //调用基础数据模型-获取微信token的接口
            string url = "http://wx.wxpush.example/wxmsg.ashx?type=gettoken";
            // Same request without appid and secret in the query.
            string result = GetPage(url);
            return result;
        }
        /// <summary>
        /// 获取openid
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public string getopenid(string code)
        {
            // Sends the OAuth code from the redirect and returns the raw reply.
            string url = "http://wx.wxpush.example/wxmsg.ashx?type=getopenid" + "&code=" + code;
            string result = GetPage(url);
            return result;
        }
        /// <summary>
        /// 获取绑定的微信号
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public string getweixinid(string userid)
        {
            // Same request type as getopenid, but keyed by uid instead of code.
            string url = "http://wx.wxpush.example/wxmsg.ashx?type=getopenid" + "&uid=" + userid;
            string result = GetPage(url);
            return result;
        }
        /// <summary>
        /// 获取URL页面
        /// </summary>
        /// <param name="posturl"></param>
        /// <returns></returns>
        public string GetPage(string posturl)
        {
            Stream instream = null;
            StreamReader sr = null;
            HttpWebResponse response = null;
            HttpWebRequest request = null;
            System.Text.Encoding encoding = System.Text.Encoding.UTF8;

            // 准备请求...  
            try
            {
                // 设置参数  
                request = WebRequest.Create(posturl) as HttpWebRequest;
                CookieContainer cookieContainer = new CookieContainer();
                request.CookieContainer = cookieContainer;
                request.AllowAutoRedirect = true;
                request.Method = "GET";
                request.ContentType = "application/x-www-form-urlencoded";
                //发送请求并获取相应回应数据  
                response = request.GetResponse() as HttpWebResponse;
                instream = response.GetResponseStream();
                sr = new StreamReader(instream, encoding);
                //返回结果网页（html）代码  
                string content = sr.ReadToEnd();
                return content;
            }
            catch (Exception)
            {
                // Failures, including non-success statuses that make GetResponse throw a
                // WebException, become "".
                return string.Empty;
            }
            finally
            {
                // Closing the reader closes the response stream; the response frees the connection.
                if (sr != null) sr.Close();
                if (response != null) response.Close();
            }
        }

        public string gettempid(string token)
        {
            // Asks the template API directly for the account's private templates using the access
            // token; it returns the raw JSON, or "" on failure.
            string url = "https://api.weixin.qq.com/cgi-bin/template/get_all_private_template?access_token=" + token;
            string result = GetPage(url);
            return result;
        }

        /// <summary>
        /// Written by GetBindImage and GetBindUrl before they build their links.
        /// </summary>
        public string uid = "";
        /// <summary>
        /// 微信公众号配置信息
        /// </summary>
        public string _appid = "YOUR_WECHAT_APPID";
    }
}
