// Stand-in for the BRADENO web service, which can't be reached here. It answers from
// FormVersions.txt in the working folder: one line a form, "departmentId,formCode".
namespace Uninstaller
{
    using System.Collections.Generic;
    using System.IO;

    public class FormVersiondetails
    {
        public string formCode;
    }

    public class BRADENOWebService
    {
        /// <summary>
        /// The forms of one department, as a List of FormVersiondetails.
        /// </summary>
        public object CheckVersion(string departmentId)
        {
            var forms = new List<FormVersiondetails>();
            foreach (var line in File.ReadAllLines("FormVersions.txt"))
            {
                var fields = line.Split(',');
                if (fields.Length == 2 && fields[0].Trim() == departmentId)
                {
                    forms.Add(new FormVersiondetails() { formCode = fields[1] });
                }
            }
            return forms;
        }
    }
}
