/*
 * Holds shared constants used elsewhere: XPath queries that pick result items, links, snapshots,
 * images and ad blocks out of a search results page, a domain-suffix pattern, program and registry
 * names, and a startup registry entry.
 */
using System.Windows.Forms;

namespace Common
{
    public class StaticConfig
    {
        /// <summary>
        /// 百度结果容器XPath
        /// </summary>
        public const string BaiduXpath_result = "//div[@id='content_left']//*[@class='result' or @class='result c-container' or @class='result c-container ']";

        /// <summary>
        /// 百度结果链接地址XPath
        /// </summary>
        public const string BaiduXpath_a = "//div[@id='content_left']/*[@class='result' or @mu or @class='result c-container' or @class='result c-container ']//h3/a";

        /// <summary>
        /// 百度结果网址类名
        /// </summary>
        public const string BaiduXpath_g = "//*[@class='g']";
        /// <summary>
        /// 百度评价
        /// </summary>
        public const string BaiduXpath_pj = "//a[@class='m'][contains(text(),'评')]";

        /// <summary>
        /// 百度快照
        /// </summary>
        public const string BaiduXpath_cache = "//a[@class='m'][contains(text(),'百度快照')]";
        /// <summary>
        /// 百度显示图片
        /// </summary>
        public const string BaiduXpath_img = "//a[@class='c-img6']";
        /// <summary>
        /// 百度左侧小广告
        /// </summary>
        public const string BaiduXpath_e_left = "//*[@id='content_left']//h3/a[contains(@href,'www.baidu.com/baidu.php')]";
        /// <summary>
        /// 百度左侧大只做小广告
        /// </summary>
        public const string BaiduXpath_e_left2 = "//*[@id='content_left']/table[@style='display:table !important']";
        /// <summary>
        /// 百度右侧侧广告
        /// </summary>
        public const string BaiduXpath_e_right = "//*[@id='ec_im_container']/div[@id]";

        public const string UrlRegular = @"[^\.]+\.(com(\.cn)?|net(\.cn)?|org(\.cn)?|ad|aero|ae|af|ag|ai|al|am|an|ao|aq|ar|as|at|com.au|au|aw|az|asia|ba|bb|bd|be|bf|bg|bh|biz|bi|bj|bm|bn|bo|br|bs|bt|bv|bw|by|bz|ca|cc|cd|cf|cg|ch|ci|ck|cl|cx|cm|coop|cz|ha.cn|hk.cn|hn.cn|sh.cn|cn|co|de|dj|dk|dm|do|dz|ec|edu|ee|eg|eh|es|et|ev|eu|fi|fj|fk|fm|fo|fr|ga|gb|gd|gf|gh|gi|gl|gm|gn|gp|gr|gt|gu|gw|gy|com.hk|hk|hm|hn|ht|hu|id|ie|il|info|int|in|io|iq|ir|is|it|im|jm|jo|jp|ke|kg|kh|ki|km|kn|kp|kr|kw|ky|kz|la|lb|lc|li|lk|lr|ls|lt|lu|lv|ly|ma|mc|md|me|mg|mh|ml|mm|mn|mil|com.mo|mo|mobi|mp|mq|mr|ms|mt|mv|mw|mx|museum|com.my|my|mz|name|na|nc|ne|nf|ng|ni|nl|no|np|nr|nt|nu|nz|om|qa|pa|pe|pf|pg|ph|pk|pl|pm|pn|pro|pr|pt|pw|py|re|ro|ru|rw|sa|sc|sd|se|com.sg|sg|sh|si|sj|sk|sm|sn|so|sr|st|su|sy|sz|tc|td|tel|tf|co.th|th|tj|tk|tm|tn|to|tp|tr|tt|tv|tw|tz|ua|ug|uk|us|uy|va|vc|ve|vn|vu|wang|wf|ws|xyz|ye|yu|za|zm|zr|zw|gov(\.cn)?)$";
        public const int MaxRates = 10;
        public const double KeyTaskRate = 0.25;

        /// <summary>
        /// MainSoftName and AutoStartRegKey are separate constants, although both hold "seo".
        /// </summary>
        public const string MainSoftName = "seo";

        public const string ServiceSoftName = "youhua";

        public const string UpdateSoftName = "autoupdate";

        public const string DESKey = "<DESKEY>";

        public const string LicenseKey = "<LICKEY>";
        /// <summary>
        /// 自动启动WindowsKey
        /// </summary>
        public const string AutoStartRegKey = "seo";

        /// <summary>
        /// Built once, when the class is first used, as a registry Run key path, then ";Path=",
        /// then a file under the program's startup folder. Unlike the other members, it is a static
        /// field that can be reassigned, not a constant.
        /// </summary>
        public static string RegStartUp = @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\Run;Path=" + Application.StartupPath + @"\"+ AutoUpdateType.serviceup;
    }
}
