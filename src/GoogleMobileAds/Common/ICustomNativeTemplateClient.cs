/*
 * Interface for reading a native template ad's id, asset names, and the text and image bytes for
 * each key, and for reporting clicks and impressions.
 */
namespace GoogleMobileAds.Common
{
    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();

        byte[] GetImageByteArray(string key);

        System.Collections.Generic.List<string> GetAvailableAssetNames();

        string GetText(string key);

        void PerformClick(string assetName);

        void RecordImpression();
    }
}
