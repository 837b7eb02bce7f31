/*
 * stConfigInfo gathers a list of stServerConfig entries, each a type code with five integer data
 * values.
 */
using System.Collections.Generic;
using System.Security;

namespace Network
{
    public class stConfigInfo
    {
        public List<stServerConfig> lstConfig = new List<stServerConfig>();
    }

    public class stServerConfig
    {
        public int nType;
        public int nData1;
        public int nData2;
        public int nData3;
        public int nData4;
        public int nData5;
    }	
}
