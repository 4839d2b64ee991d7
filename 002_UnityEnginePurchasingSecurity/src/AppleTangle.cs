#if ENABLE_CLOUD_SERVICES_ANALYTICS
#define UNITY_PURCHASING_SECURITY
#endif
#if UNITY_PURCHASING_SECURITY
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing.Security {
    public class AppleTangle
    {
        private static byte[] data = System.Convert.FromBase64String("OLu6vLOQPPI8Tdnev7uKO0iKkLzO0tXI087Di6yKrry57765qbf7yre8s5A88jxNt7u7v7+6uTi7u7rmyNvZztPZ35rJztvO39ff1M7JlIqMI/aXwg1XNiFmSc0hSMxozYr1ew+AF061tLoosQubrJTOb4a3YdisBE7JIVRo3rVxw/WOYhiEQ8JF0XKy5Io4u6u8ue+nmr44u7KKOLu+isrW35r538jO09zT2dvO09XUmvvPC4riVuC+iDbSCTWnZN/JRd3k3wa/urk4u7W6iji7sLg4u7u6XisTs9bfmvPU2ZSLnIqevLnvvrGpp/vKwIo4u8yKtLy576e1u7tFvr65uLuU+hxN/ffFsuSKpby576eZvqKKrJA88jxNt7u7v7+6itiLsYqzvLnvLyTAth79MeFurI2JcX6193Su02sSZsSYj3Cfb2O1bNFuGJ6Zq00bFrKRvLu/v724u6yk0s7OysmAlZXN4x2/s8at+uyrpM5pDTGZgf0Zb9WKOL4Biji5GRq5uLu4uLu4ire8s901sg6aTXEWlprVygyFu4o2Dfl1Y4zFez3vYx0jA4j4QWJvyyTEG+g6rpFq0/0uzLNETtE3lPocTf33xTXJO9p8oeGzlSgIQv7yStqCJK9PvrypuO/pi6mKq7y5776wqbD7ysqeWFFrDcpltf9bnXBL18JXXQ+trZr5+4o4u5iKt7yzkDzyPE23u7u709zT2dvO09XUmvvPztLVyNPOw4vF+xIiQ2tw3Cae0atqGQFeoZB5pdTemtnV1N7TztPV1Mma1dyaz8nfiYzgitiLsYqzvLnvvrypuO/pi6m8irW8ue+nqbu7Rb6/irm7u0WKp5rb1N6a2d/IztPc09nbztPV1JrKmtXcms7S35rO0t/UmtvKytbT2du1J4dJkfOSoHJEdA8DtGPkpmxxh87T3NPZ287fmtjDmtvUw5rK28jO3o+Zr/Gv46cJLk1MJiR16gB74uoNoQcp+J6okH21pwz3JuTZcvE6rcrW35ro1dXOmvn7iqStt4qMio6I/8Sl9tHqLPszfs7Ysao5+z2JMDuHnN2aMInQTbc4dWRRGZVD6dDh3ry576e0vqy+rpFq0/0uzLNETtE3etmJzU2AvZbsUWC1m7RgAMmj9Q8xozNkQ/HWT70RmIq4UqKEQuqzaZaa2d/IztPc09nbzt+aytXW09nDzc2U28rK1t+U2dXXldvKytbf2dusiq68ue++uam3+8rK1t+a6NXVzpWKO3m8spG8u7+/vbi4ijsMoDsJ6N/W09vU2d+a1dSaztLTyZrZ38hzo8hP57RvxeUhSJ+5AO819+e3S/NizCWJrt8bzS5zl7i5u7q7GTi7j4iLjoqJjOCtt4mPioiKg4iLjoqcip68ue++samn+8rK1t+a+d/IztjW35rJztvU3tvI3prO38jXyZrbiqu8ue++sKmw+8rK1t+a89TZlIulK2Gk/epRv1fkwz6XUYwY7fbvVqU/OT+hI4f9jUgTIfo0lm4LKqhiw5rbycnP19/JmtvZ2d/KztvU2d+9VseDOTHpmmmCfgsFIPWw0UWRRhEZyyj96e97FZX7CUJBWcp3XBn26hAwb2BeRmqzvY0Kz8+b");
        private static int[] order = new int[] { 34,5,47,46,48,23,50,33,48,26,14,46,28,31,23,18,54,35,52,34,21,58,32,55,47,53,31,46,35,43,48,43,45,41,45,39,58,59,50,53,56,48,57,54,44,58,53,59,50,58,53,53,55,57,54,55,58,58,58,59,60 };
        private static int key = 186;

        public static byte[] Data() {
            return Obfuscator.DeObfuscate(data, order, key);
        }
    }
}
#endif // UNITY_PURCHASING_SECURITY
