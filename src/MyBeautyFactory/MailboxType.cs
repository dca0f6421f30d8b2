/*
 * Mailbox categories; mailbox, not none, is value zero and so the default.
 */
namespace MyBeautyFactory
{
    public enum MailboxType
    {
        mailbox,
        social,
        none
    }
}
