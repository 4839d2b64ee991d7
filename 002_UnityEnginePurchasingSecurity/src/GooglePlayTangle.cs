#if ENABLE_CLOUD_SERVICES_ANALYTICS
#define UNITY_PURCHASING_SECURITY
#endif
#if UNITY_PURCHASING_SECURITY
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing.Security {
    public class GooglePlayTangle
    {
        private static byte[] data = System.Convert.FromBase64String("WA7KtS4BJ9ef89SkhmlSbi3kgtcaOuFkHv0/rE8LwESzipuybglIOnv7SvWNM6PqMvCq6RxTn7+WEUtVdSaBcHnHF/YLSZp1JDgu3X5d60zHyiPVsqmbmQzTwpGbXeCb/iD/ztTjLjnSBMwpdDl2bDz10DCtLCUsmCl5rUtj78InJigyCFtFirVp/73ojRT4fO9mwZxrhQKkv7y19GMx5xloVaElCpauJ8wJPafGx/CWxv6MLntbe1uFc8/9YM+NGMyX+Bh4E31d72xPXWBrZEfrJeuaYGxsbGhtbhwOS4PfrV41Zvuf8Jev05FUGciwTRFUdsmhiBhSWGbOixKVittJ8THvbGJtXe9sZ2/vbGxt4AimfSjC52ZIZpFK78wzQG9ubG1s");
        private static int[] order = new int[] { 11,6,5,9,13,12,9,13,12,13,11,11,12,13,14 };
        private static int key = 109;

        public static byte[] Data() {
            return Obfuscator.DeObfuscate(data, order, key);
        }
    }
}
#endif // UNITY_PURCHASING_SECURITY
