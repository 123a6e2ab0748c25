// Stand-in for ClickOnce's System.Deployment.Application.ApplicationDeployment: Mono's
// System.Deployment.dll is empty. Nothing here is started by ClickOnce, so the program is never
// network deployed and CurrentDeployment fails as it does for a program that was not deployed.
using System;

namespace System.Deployment.Application
{
    public class ApplicationDeployment
    {
        public static bool IsNetworkDeployed
        {
            get { return false; }
        }

        public static ApplicationDeployment CurrentDeployment
        {
            get { throw new InvalidDeploymentException("Application identity is not set."); }
        }

        public Uri ActivationUri
        {
            get { return null; }
        }
    }

    public class InvalidDeploymentException : SystemException
    {
        public InvalidDeploymentException(string message)
            : base(message)
        {
        }
    }
}
