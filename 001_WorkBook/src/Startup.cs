using System;
using System.Collections.Specialized;
using System.Deployment.Application;
using System.Web;

namespace WorkBook
{
    public class Startup
    {
        /// <summary>
        /// Tries four forms in order: "name value", "/name value", "name=value", then the
        /// activation URI query of a network deployment. Names match ignoring case. Returns null
        /// when nothing matches.
        /// </summary>
        public static string GetVarFromArgs(string identifier)
        {
            string[] sargs = Environment.GetCommandLineArgs();
            bool takenextargs = false;

            // Parameter with space in front
            foreach (string s in sargs)
            {
                // If the name is the last argument there is no value to take, so the search falls
                // through to the next form.
                if (takenextargs)
                    return s;

                if (s.ToLower() == identifier.ToLower())
                    takenextargs = true;
            }

            takenextargs = false;
            
            // Parameter with / in front 
            foreach (string s in sargs)
            {
                if (takenextargs)
                    return s;

                if (s.ToLower() == '/' + identifier.ToLower())
                    takenextargs = true;
            }

            // Parameter with = 
            foreach (string s in sargs)
            {
                // Only an argument with exactly one '=' qualifies: "db=x" gives "x", while
                // "db=a=b" splits into three parts and is skipped.
                if (s.Split('=').Length == 2 && s.Split('=')[0].ToLower() == identifier.ToLower())
                    return s.Split('=')[1];
            }
            
            // DLL All network deployment
            NameValueCollection col = new NameValueCollection();
            // Started from a shortcut rather than by URL, a network deployed program has no
            // activation URI and so no query arguments.
            if (ApplicationDeployment.IsNetworkDeployed && ApplicationDeployment.CurrentDeployment.ActivationUri != null)
            {
                string query = ApplicationDeployment.CurrentDeployment.ActivationUri.Query;
                col = HttpUtility.ParseQueryString(query);

                // Returns null when the query has no such key.
                return col[identifier];
                
            }
           
            return null;
        }

        /// <summary>
        /// True only for the bare name among the arguments or a key in the activation query. The
        /// "/name" and "name=value" forms are not counted here.
        /// </summary>
        public static bool VarExistArgs(string identifier)
        {
            string[] sargs = Environment.GetCommandLineArgs();

            // Parameter with space in front
            foreach (string s in sargs)
            {
                if (s.ToLower() == identifier.ToLower())
                    return true;
            }

            // DLL All network deployment
            NameValueCollection col = new NameValueCollection();
            // Started from a shortcut rather than by URL, a network deployed program has no
            // activation URI and so no query arguments.
            if (ApplicationDeployment.IsNetworkDeployed && ApplicationDeployment.CurrentDeployment.ActivationUri != null)
            {
                string query = ApplicationDeployment.CurrentDeployment.ActivationUri.Query;
                col = HttpUtility.ParseQueryString(query);

                if (col[identifier] != null)
                    return true;
            }

            return false;
        }
    }

}
