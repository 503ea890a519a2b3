using System;
using System.Net.Mail;
using System.Windows.Forms;

namespace GarleVia.CBase
{
    /// <summary>
    /// 发送邮件的操作类
    /// </summary>
    public static class SendMailHelper
    {
        /// <summary>
        /// Must be set before SendMail. While it is null, every call returns "-1" and nothing is
        /// sent.
        /// </summary>
        public static CMailInfo cMail = null;
        /// <summary>
        /// 发送邮件
        /// </summary>
        /// <param name="_subject">邮件主题</param>
        /// <param name="_body">邮件内容</param>
        /// <param name="_tomail">收件人邮箱</param>
        /// <returns></returns>
        public static string SendMail(string _subject/*邮件主题*/, string _body/*邮件内容*/, string _tomail/*收件人邮箱*/)
        {
            // Results are "0" when sent and "-1" when no settings are set. "-2" means the sender,
            // password or host is missing. "-1," followed by the message means an exception was
            // thrown while building or sending.
            string ret = "-1";
            try
            {
                if (cMail == null)
                { }
                else if (System.String.IsNullOrEmpty(cMail.fromEmail) || System.String.IsNullOrEmpty(cMail.pwd) || System.String.IsNullOrEmpty(cMail.host))
                    ret = "-2";
                else
                {
                    using (SmtpClient smtpClient = new SmtpClient(cMail.host, cMail.port))
                    {
                        MailMessage mailMessage = new MailMessage();//实例化邮件信息类
                        smtpClient.Credentials = new System.Net.NetworkCredential(cMail.fromEmail, cMail.pwd);//授权帐号

                        // Unless the settings give other values, port is 25 and SSL is off.
                        smtpClient.EnableSsl = cMail.enableSsl;//QQ,Gmail Enable true  163.Enable False
                        mailMessage.From = new MailAddress(cMail.fromEmail);//邮件发送者
                        // An address the parser rejects throws, and the caller receives it as
                        // "-1," plus the message.
                        mailMessage.To.Add(_tomail);//接受者
                        mailMessage.Subject = _subject;//邮件标题
                        mailMessage.Body = _body;//邮件内容
                        smtpClient.Send(mailMessage);//发送
                        ret = "0";
                    }
                }
            }
            catch (Exception ex)
            {
                ret = "-1," + ex.Message;
            }
            finally
            {

            }
            return ret;
        }

    }
    /// <summary>
    /// Email配置参数
    /// </summary>
    public class CMailInfo
    {
        /// <summary>
        /// Email
        /// </summary>
        public string fromEmail { get; set; }
        /// <summary>
        /// smtp host
        /// </summary>
        public string host { get; set; }
        /// <summary>
        /// 推送邮箱smtp授权码
        /// </summary>
        public string pwd { get; set; }
        /// <summary>
        /// smtp端口号
        /// </summary>
        public int port { get; set; } = 25;
        /// <summary>
        /// 开启smtp服务器SSL安全连接
        /// </summary>
        public bool enableSsl { get; set; } = false;
    }
}
