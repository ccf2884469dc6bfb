using System.Collections.Generic;

namespace GoogleMobileAds.Common {
    // Client API for Custom Native objects.
    public interface ICustomNativeTemplateClient {

        // Returns the ID of the custom native template.
        string GetTemplateId();

        // Returns the value of the asset associated with key as a byte array.
        byte[] GetImageByteArray(string key);

        // Returns a list of the available asset keys.
        List<string> GetAvailableAssetNames();

        // Returns the value of the asset associated with key as a string.
        string GetText(string key);

        // Perform a click.
        void PerformClick(string assetName);

        // Record an impression.
        void RecordImpression();
    }
}
