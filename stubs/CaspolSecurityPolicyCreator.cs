// Stand-in for the installer's custom-actions library, which drives the Windows-only code
// access security policy tool. The policy is kept in SecurityPolicy.txt in the working folder:
// one code group name a line.
namespace CustomActions
{
    using System;
    using System.IO;
    using System.Linq;

    public static class CaspolSecurityPolicyCreator
    {
        /// <summary>
        /// Removes the code group from the policy; fails when the group is not there.
        /// </summary>
        public static void RemoveSecurityPolicy(bool uninstall, string codeGroupName)
        {
            var groups = File.ReadAllLines("SecurityPolicy.txt").ToList();
            if (!groups.Remove(codeGroupName))
            {
                throw new Exception("No code group named " + codeGroupName + " in the security policy.");
            }
            File.WriteAllLines("SecurityPolicy.txt", groups);
        }
    }
}
