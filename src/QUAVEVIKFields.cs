/*
 * Declares the status, type and category enumerations for the trading, ordering, login and task
 * features, grouped as nested types of one class. Most members carry explicit integers, so a cast
 * to or from int depends on those numbers rather than on declaration order; where values are left
 * implicit, the compiler numbers them on from the previous member. Several task statuses run 0 to
 * 4 and end with 交易完成 at 4.
 */
namespace Common
{
    /// <summary>
    /// 全局静态字段
    /// </summary>
    public class QUAVEVIKFields
    {
        /// <summary>
        /// 下单方式
        /// </summary>
        public enum DealStatus
        {
            出售中 = 0, //已发布/下架
            进行中 = 1,//已接单
            已完成 = 2,//已评价
        } 
        /// <summary>
        /// 媒体问答任务(买方列表)状态 （友链交易 被锁定，正常）
        /// </summary>
        public enum PublishStatus
        {
            未审核 = 0,
            已审核 = 1,
            被锁定 = 2
        }
        /// <summary>
        /// 站长互换 任务状态
        /// </summary>
        public enum SiteTaskStatus
        {
            /// <summary>
            /// The steps follow one trade in order, so a later stage always has a larger number
            /// here, from 0 when published to 4 when complete.
            /// </summary>
            已发布 = 0,
            接手方已拍下 = 1, 
            接手方已支付 = 2,
            发布方已发货 = 3, 
            交易完成 = 4
        }
        /// <summary>
        /// 公共媒体任务 任务状态
        /// </summary>
        public enum MediaBuyTaskStatus
        {
            已发布待支付 = 0,
            已发布已支付 = 1,
            已接手 = 2,
            接手方回答 = 3,
            交易完成 = 4
        }

        /// <summary>
        /// 媒体问答任务(接手方)状态
        /// </summary>
        public enum MediaChangeTaskStatus
        {
            已发布 = 0,
            已接手 = 1,
            接手方已回答 = 2,
            发布方已回答 = 3,
            交易完成 = 4
        }

        /// <summary>
        /// 友链交易 发布方、接手方状态
        /// </summary>
        public enum LinkChangeTaskStatus
        {
            已接手 = 0,
            /// <summary>
            /// Rejection sits at 1 here but at 2 in LinkSellTaskStatus, so the two enums do not
            /// share a raw value for the same state.
            /// </summary>
            发布方拒绝 = 1,//锁定
            发布方添加链接 = 2,
            接手方添加链接 = 3,
            交易完成 = 4
        }
        /// <summary>
        /// 友链交易 出售方 状态
        /// </summary>
        public enum LinkSellTaskStatus
        { 
            已购买待付款 = 0,
            接手方已付款 = 1,
            发布方拒绝 = 2,//锁定
            发布方已链接 = 3,
            交易完成 = 4 
        }
        /// <summary>
        /// 软文交易 发布方、接手方状态
        /// </summary>
        
        public enum DocChangeTaskStatus
        {
            已接手 = 0,
            发布方拒绝 = 1, 
            发布方已发布 = 2,
            接手方已发布 = 3,
            交易完成 = 4
        }

        /// <summary>
        /// 软文交易 出售方 状态
        /// </summary>
        public enum DocSellTaskStatus {
            接手方已购买待支付 = 0,
            已支付待审核 = 1,
            发布方拒绝=2,
            发布方已发布=3,
            交易完成 = 4
        }

        /// <summary>
        /// 请求类型
        /// </summary>
        public enum PuublishType
        { 
          资讯 = 0,
          招商=1,
          产品=2,
          求购=3 ,
          招聘=4
        }
        /// <summary>
        ///提交提现请求信息状态
        /// </summary>
        public enum WithDrawStatus
        {
            申请中=0,
            已处理=1
        }
        //锁币类型
        public enum LockType
        {
            /// <summary>
            /// No explicit values: LockSiteSell is 0 and LockDocSell is 6, so inserting or
            /// reordering members shifts every later number.
            /// </summary>
            LockSiteSell,
            LockSiteHire,
            LockLinkChange,
            LockLinkSell,
            LockDocPub,
            LockDocAccept,
            LockDocSell
        }

        //订单类型
        public enum OrderType
        {
            /// <summary>
            /// Numbering starts at 1, so default(OrderType), which is 0, matches no named member.
            /// </summary>
            网站交易=1,
            友链购买=2,
            公共媒体求购=3,
            软文购买=4,
            充值=5 , 
            云访客=6,
            软文投放=7
        }

        public enum OrderStatus
        {
            待支付 = 0,
            /// <summary>
            /// 已支付 takes 1 implicitly, following 待支付 = 0.
            /// </summary>
            已支付
        }

        //问答类型
        public enum MediaType
        {
            百度知道=0,
            SOSO问问=1,
            奇虎360问答=2,
            新浪知识=3,
            /// <summary>
            /// 其他 is -1, outside the 0 to 3 run of the named services.
            /// </summary>
            其他=-1
        }

        /// <summary>
        /// 第三方登录类型
        /// </summary>
        public enum OpenLoginType
        {
            /// <summary>
            /// 腾讯
            /// </summary>
            QQ=1,
            /// <summary>
            /// 新浪
            /// </summary>
            Sina = 2
          
        }
        /// <summary>
        /// 联盟 媒体问答类型的任务  
        /// </summary>
        public enum UnionTaskStatus
        {
            已投放待支付 = 0 ,
            /// <summary>
            /// Implicit values continue from 0, giving 1 for 已支付待审核 through 4 for 交易完成.
            /// </summary>
            已支付待审核 ,
            网站主拒绝,
            网站主已审核 ,
            交易完成
        }

    }
}
