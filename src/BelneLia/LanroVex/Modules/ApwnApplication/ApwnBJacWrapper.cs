/*
 * Lazily creates a COM application object from a ProgID built from the compatible exchanger
 * version string, and hands it out through BJACApp, with ComType giving the resolved COM type. The
 * object, its type and the failure flag are static, so all wrapper instances share one creation
 * attempt and one object.
 */
using System;
using Microsoft.Practices.Unity;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.MMControls;
using Microsoft.Practices.Composite.Logging;
using Belnelia.ExchangerDesign.Infrastructure;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    class ApwnBJacWrapper : IAplusBJACWrapper, IExchangerDesignProvider
    {
        public ApwnBJacWrapper(IUnityContainer container)
        {
            this.Container = container;
        }

        private IUnityContainer Container { get; set; }

        private static object mBJAC;
        private static Type mType;
        /// <summary>
        /// Set once creation throws; BJACApp then returns null without retrying, and nothing here
        /// clears it.
        /// </summary>
        static bool failedCreate = false;

        private void InitVars()
        {
            mType = Type.GetTypeFromProgID("BJACCOM2.BJACApp." + BelneLia.LanroVex.Infrastructure.SystemEnvironment.CompatibleExchangerVersionString);
            try
            {
                // If the ProgID is not registered, mType is null, this call throws, and the catch
                // below logs it.
                mBJAC = Activator.CreateInstance(mType);
            }
            catch (Exception) 
            {
                SystemEnvironment.Logger.Log("Failure in creating EDR application object", Category.Exception, Priority.High);

                failedCreate = true;
            }
        }

        public object BJACApp
        {
            get
            {
                if (mBJAC == null && !failedCreate)
                {
                    InitVars();
                }
                return mBJAC;
            }
        }

        public Type ComType
        {
            get
            {
                if (mType == null)
                {
                    InitVars();
                }
                return mType;
            }
        }

        public bool IsInitialized
        {
            // This does not trigger creation, so it stays false until BJACApp or ComType has run.
            get { return (mBJAC != null); } 
        }

        public string CompatibleExchangerVersionString
        {
            get { return BelneLia.LanroVex.Infrastructure.SystemEnvironment.CompatibleExchangerVersionString; }
        }
    }
}
