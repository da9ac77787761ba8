using System;
using System.Diagnostics;
using System.Resources;

namespace dynaROCK_MiniRemote
{
	public sealed class ResourceWrapper
	{
        private static volatile ResourceWrapper instance;
        private static object syncRoot = new Object();
		private string m_resultString;
	
		private ResourceWrapper()
		{
		}
	
		public static ResourceWrapper Instance
		{
			get
			{
				if (instance == null) 
                {
                    lock (syncRoot) 
                    {
                        if (instance == null) 
                            instance = new ResourceWrapper();
                    }
                }
				return instance;
			}
		}

		public string GetResourceString(string resourceName)
		{
			#if SOLMEVIA
			SetResultToSolmeviaReboundminiString(resourceName);
			#elif FENVEDEX
			SetResultToFenvedexReboundminiString(resourceName);
			#else		
			SetResultToVALDELIOString(resourceName);
			#endif
			return m_resultString;
		}
		
		private void SetResultToVALDELIOString(string resourceName)
		{
			m_resultString = dynaROCK_MiniRemote.ResourceManager.GetString(resourceName, dynaROCK_MiniRemote.Culture);
		}

		[Conditional("SOLMEVIA")]
		private void SetResultToSolmeviaReboundminiString(string resourceName)
		{
			string solmeviaResourceString = ReboundminiRes_dynaROCK_Miniremote.ResourceManager.GetString(resourceName, ReboundminiRes_dynaROCK_Miniremote.Culture);
			if(solmeviaResourceString == null)
			{
				SetResultToVALDELIOString(resourceName);
				return;
			}
			m_resultString = solmeviaResourceString;
	    }
		
		[Conditional("FENVEDEX")]
		private void SetResultToFenvedexReboundminiString(string resourceName)
		{
			string fenvedexResourceString = ReboundminiRes_dynaROCK_Miniremote.ResourceManager.GetString(resourceName, ReboundminiRes_dynaROCK_Miniremote.Culture);
			if(fenvedexResourceString == null)
			{
				SetResultToVALDELIOString(resourceName);
				return;
			}
			m_resultString = fenvedexResourceString;
	    }
	}
}
