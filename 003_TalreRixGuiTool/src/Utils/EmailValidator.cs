using System.Net.Mail;


namespace TalreRix.GuiTool.Utils
{
    /// <summary>
    /// EmailValidator provides the email of validation.
    /// </summary>
    public class EmailValidator
    {
        /// <summary>
        /// Проверяет, что указанная строка является корректным email.
        /// </summary>
        public static bool Validate(string email)
        {
            if (string.IsNullOrEmpty(email))
                return false;

            // к сожалению, эта функция разбирает строку вида
            // "адрес ;мусор, адрес" в первый адрес,
            // мне же надо, чтобы была подобная ошибка.
            if (email.IndexOf(',') >= 0)
                return false;

            try
            {
                // MailAddress throws FormatException for a malformed address, and only that
                // exception is treated as invalid.
                email = new MailAddress(email).Address;
                return true;
            }
            catch (System.FormatException)
            {
                return false;
            }
        }

        public static string ValidateMultiEmails(string emails)
        {
            string[] emailList = emails.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);

            foreach (string email in emailList)
            {
                bool res = Validate(email);
                if (!res)
                    return string.Format("The specified email address is not valid: {0}", email);
            }

            return string.Empty;
        }
    }
}
