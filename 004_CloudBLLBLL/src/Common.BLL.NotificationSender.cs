/*
 * A list of sender aliases and addresses; the list type adds nothing to List, and no rule limits
 * how many entries set IsDefault.
 */
using System.Collections.Generic;

namespace CloudBLL.BLL
{
    public sealed class NotificationSendersInfo : List<NotificationSenderInfo>
    {
    }

    public sealed class NotificationSenderInfo
    {
        public string Alias { get; set; }
        public string EmailAddress { get; set; }
        public bool IsDefault { get; set; }
    }
}
