/*
 * Implements ICAInterface by wrapping a document control hosted on a FrmBRITETOR form, for
 * loading, counting seals in and saving PDF documents, plus a separate "LO" path that signs data
 * with a certificate from the local store. Panel, LoadDoc, GetSealCount, Save and GetSignInfo all
 * go through frm, which only Init creates, so Init must run first. LO_Sign fills the private
 * certificate fields that LO_GetCertData and LO_GetSignInfo read afterwards, so those two report
 * the most recent certificate LO_Sign selected.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Collections.Generic;
using ICA;
using NetONEX;
using System.Drawing;
using System.IO;

namespace BRITETOR
{
    public class CA : ICAInterface
    {
        /// <summary>
        /// Stays null until Init runs; later Init calls reuse the same form and only reapply the
        /// control settings.
        /// </summary>
        private FrmBRITETOR frm = null;
        #region ICAInterface 成员 
        public string Id
        {
            get { return "BRITETOR"; }
        }

        public string Name
        {
            get { return "湖南CA签章"; }
        }

        public string Version
        {
            get { return "20190115"; }
        }

        public Image Icon
        {
            // The resource name is built from the declaring type's namespace, so for this class it
            // becomes "BRITETOR.ca.bmp", and the embedded bitmap must be named exactly that.
            get
            {
                // 获取当前方法的类型信息
                System.Type type = MethodBase.GetCurrentMethod().DeclaringType;
                // 获取当前程序集
                System.IO.Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(string.Format("{0}.{1}", type.Namespace, "ca.bmp"));
                // GDI+ reads from the stream as long as the image lives, so the stream stays open with it.
                return Image.FromStream(stream);
            }
        }

        public string Extension
        {
            get { return ".pdf"; }
        }

        public void Init()
        {
            // Init can be called repeatedly without creating a second form, while the menu and
            // value settings below are applied again on every call.
            if (frm == null)
            {
                frm = new FrmBRITETOR();
            }
            frm.britetor.ShowDefMenu = 0;

            frm.britetor.HideMenuItem(1); // 隐藏打开文件
            frm.britetor.HideMenuItem(2); // 隐藏保存文件
            frm.britetor.HideMenuItem(16384); // 隐藏另存文件

            frm.britetor.SetValue("SET_ABOUT_TIPS", "{rysqIeejo+sfa{Y");
            frm.britetor.SetValue("ADD_FORCETYPE_VALUE", "32768");
            frm.britetor.SetValue("ADD_FORCETYPE_VALUE3", "128");
        }

        public Panel Panel
        {
            get
            {
                return this.frm.panel;
            }
        }

        public bool LoadDoc(string filePath)
        {
            // The control returns a number, and only a positive result counts as a successful
            // load; zero or a negative code becomes false.
            return this.frm.britetor.LoadFile(filePath) > 0;
        }

        public int GetSealCount()
        {
            // Passes the control's count straight through, with no mapping or check.
            return this.frm.britetor.GetNoteNum(3);
        }

        public bool Save(string nFilePath)
        {
            // Like LoadDoc, success is a positive return from the control, and the output is
            // always written in the "pdf" format.
            return this.frm.britetor.SaveTo(nFilePath, "pdf", 0) > 0;
        }

        public Dictionary<string, string> GetSignInfo(int index)
        {
            // Both values are read from the control's state at the moment of the call.
            Dictionary<string, string> info = new Dictionary<string, string>();
            info.Add("serial", this.frm.britetor.GetSerialNumber());
            info.Add("stampSinger", this.frm.britetor.GetCurrUserID());
            return info;
        }

        public string GetSignList()
        {            
            return string.Empty;
        }

        public bool SupportLO
        {
            // Tells the caller that the LO_ methods below can be used.
            get { return true; }
        }

        public void LO_Init()
        {
            
        }

        /// <summary>
        /// These six fields are written together in LO_Sign and stay empty until a certificate has
        /// been chosen there.
        /// </summary>
        private string CertData;
        private string 证书序列号;
        private string 证书使用者;
        private string 证书发行者;
        private string NotBeforeSystemTime;
        private string NotAfterSystemTime;
        public string LO_Sign(string data)
        {
            // The filters are set before Load, so the count it returns only covers certificates
            // that match them, including an issuer containing "湖南".
            CertificateCollectionXClass certs = new CertificateCollectionXClass();
            certs.CF_KeyUsage = 32;
            certs.OEM = 2;
            certs.CF_Issuer_Contains = "湖南";
            int num = certs.Load();
            CertificateX cert;
            // With zero matches the method throws; with one match that certificate is used without
            // asking; with several, the user picks one in a dialog.
            if (num < 1)
            {
                throw new Exception("未能从证书库中获取到证书");
            }
            else if (num == 1)
            {
                cert = certs.GetAt(0);
            }
            else
            {
                cert = certs.SelectCertificateDialog();
            }
            // Covers the case where the dialog hands back no certificate.
            if (cert == null)
            {
                throw new Exception("未选择数字证书");
            }
            // The certificate details are stored before signing, so if signing then fails,
            // LO_GetCertData and LO_GetSignInfo still return this certificate.
            CertData = cert.Content;
            证书序列号 = cert.SerialNumberDec;
            证书使用者 = cert.Subject;
            证书发行者 = cert.Issuer;
            NotBeforeSystemTime = cert.NotBeforeSystemTime;
            NotAfterSystemTime = cert.NotAfterSystemTime;
            string result = cert.PKCS1String(data);
            // An empty signature is treated as a cancelled or failed signing and is raised as an
            // exception rather than returned.
            if (string.IsNullOrEmpty(result))
            {
                throw new Exception("用户取消，签名出错");
            }
            return result;
        }

        public string LO_GetCertData()
        {
            // Throws until LO_Sign has stored a certificate, so LO_Sign has to be called first.
            if (string.IsNullOrEmpty(CertData))
            {
                throw new Exception("获取CA证书失败，首先签名");
            }
            return CertData;
        }

        public Dictionary<string, string> LO_GetSignInfo()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // The serial number acts as the gate: before any certificate has been chosen the
            // dictionary is returned with zero entries, and afterwards all five keys are present.
            if (!string.IsNullOrEmpty(证书序列号))
            {
                dic.Add("证书序列号", 证书序列号);
                dic.Add("证书使用者", 证书使用者);
                dic.Add("证书发行者", 证书发行者);
                dic.Add("NotBeforeSystemTime", NotBeforeSystemTime);
                dic.Add("NotAfterSystemTime", NotAfterSystemTime);
            }
            return dic;
        }
        #endregion

        /// <summary>
        /// Maps negative result codes, grouped roughly in tens, to Chinese error messages.
        /// </summary>
        private Dictionary<int, string> Error = new Dictionary<int, string>
        {
            {-1, "AIP服务器正忙，请稍候再试"}
            , {-2, "服务器无效，请检查其是否已启动"}
            , {-3, "出现未知的连接错误"}
            , {-5, "无效的命令，可能系统不支持本操作"}
            , {-6, "系统不支持本操作"}
            , {-7, "错误的数据包格式，可能数据传输不正确"}
            , {-8, "本机与服务器时间不符，被拒绝登录，请保证本机时间和服务器时间误差在十五分钟之内"}

            , {-11, "指定证书已经被作废，无法使用"}
            , {-12, "指定证书已经过期，无法使用"}
            , {-13, "服务器数据库中未发现本用户对应的证书"}

            , {-20, "权限错误，本用户无权使用指定的印章"}
            , {-21, "指定印章已经被作废，无法使用"}
            , {-22, "指定印章已经过期，无法使用"}
            , {-23, "指定印章不存在"}

            , {-30, "权限错误，你无权操作本文档"}
            , {-31, "文档已经被锁定，你无权操作"}
            , {-33, "指定文档不存在"}
            , {-35, "权限错误，你无权打印本文档"}
            , {-36, "文档打印份数已用完，你无权打印本文档"}

            , {-40, "打开服务器数据库失败"}
            , {-41, "更新服务器数据库失败"}
            , {-42, "读取服务器数据库失败"}
            , {-43, "操作服务器数据库失败"}

            , {-50, "本用户还没有登录服务器，无法进行本操作"}
            , {-51, "用户登录密码错误"}
            , {-52, "本用户已被服务器作废"}
            , {-53, "指定用户不存在"}
            , {-54, "用户密码不符合格式，请联系管理员"}
            , {-55, "未发现当前用户的证书信息"}

            , {-70, "服务器未注册，请联系管理员"}
            , {-71, "服务器上用户数多于授权数量，请联系管理员"}
            , {-72, "本用户不属于本域服务器，请联系管理员"}
            , {-73, "域服务器不支持此种登录方式"}
            , {-74, "服务器端处理超时"}
            , {-75, "服务器端发生未知错误，请联系管理员"}

            , {-100, "域服务器地址无效，请保证其类似于IP:Port(直连)，或HTTP URL(如http://www.xx.com:8080/aipserver.jsp)"}
            , {-101, "连接超时"}
            , {-102, "用户取消"}
            , {-103, "测试用户ID应该以'HWSEALDEMO'开始"}
            , {-104, "未发现用户列表"}

            , {-110, "有新用户登录"}
            , {-111, "出现错误, 操作被终止"}

            , {-120, "无效的对象"}
            , {-121, "无效数据错误"}
            , {-122, "无效的窗口"}
            , {-123, "无效的密码"}

            , {-130, "身份校验出错"}
            , {-131, "内存无法分配"}
            , {-140, "错误的授权"}
            , {-141, "错误的类型"}
            , {-142, "未知错误"}

            , {-200, "没有插入智能卡"}
            , {-201, "错误的智能卡登录PIN码"}
            , {-202, "系统未发现有效的私钥"}
            , {-203, "系统未发现有效的证书"}
            , {-204, "本机不存在CSP服务"}
            , {-205, "本机存在多个智能卡"}
            , {-206, "CSP驱动未安装,请确认已经安装了正确的智能卡驱动"}
            , {-209, "操作智能卡过程中出现未知错误"}
            , {-210, "身份验证未通过"}
            , {-211, "智能卡中不存在印章"}
        };
    }
}
