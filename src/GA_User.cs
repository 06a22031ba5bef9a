/// <summary>
/// User
/// </summary>
public class GA_User
{
    /// <summary>
    /// Genders
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown gender
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Male
        /// </summary>
        Male = 1,

        /// <summary>
        /// Female
        /// </summary>
        Female = 2,
    }

    /// <summary>
    /// New User
    /// </summary>
    /// <param name="gender">Gender</param>
    /// <param name="birth_year">Birth Year</param>
    /// <param name="friend_count">Friend Count</param>
    public void NewUser(Gender gender, int? birth_year, int? friend_count)
    {
        // Every device, OS, install and Facebook field is passed as null here, so only gender,
        // birth year and friend count can reach the payload.
        CreateNewUser(gender, birth_year, friend_count, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
    }

    /// <summary>
    /// New User
    /// </summary>
    /// <param name="gender">Gender</param>
    /// <param name="birth_year">Birth Year</param>
    /// <param name="friend_count">Friend Count</param>
    /// <param name="ios_id">iOS User ID</param>
    /// <param name="android_id">Android User ID</param>
    /// <param name="platform">Platform</param>
    /// <param name="device">Device</param>
    /// <param name="os">OS</param>
    /// <param name="osVersion">OS Version</param>
    /// <param name="sdk">SDK</param>
    /// <param name="android_adID">Android Advertising ID</param>
    public void NewUser(Gender gender, int? birth_year, int? friend_count, string ios_id, string android_id, string platform
        , string device, string os, string osVersion, string sdk, string android_adID)
    {
        // The install and Facebook fields are passed as null, but the Android advertising ID is
        // still forwarded as the last argument.
        CreateNewUser(gender, birth_year, friend_count, ios_id, android_id, platform, device, os, osVersion, sdk, null, null, null, null, null, null, null, android_adID);
    }

    /// <summary>
    /// New User (Android AdID Setter)
    /// </summary>
    /// <param name="gender">Gender</param>
    /// <param name="birth_year">Birth Year</param>
    /// <param name="friend_count">Friend Count</param>
    /// <param name="ios_id">iOS User ID</param>
    /// <param name="android_id">Android User ID</param>
    /// <param name="platform">Platform</param>
    /// <param name="device">Device</param>
    /// <param name="os">OS</param>
    /// <param name="osVersion">OS Version</param>
    /// <param name="sdk">SDK</param>
    /// <param name="installPublisher">Install Publisher</param>
    /// <param name="installSite">Install Site</param>
    /// <param name="installCampaign">Install Campaign</param>
    /// <param name="installAdgroup">Install Adgroup</param>
    /// <param name="installAd">Install Ad</param>
    /// <param name="installKeyword">Install Keyword</param>
    /// <param name="facebookID">Facebook ID</param>
    /// <param name="android_adID">Android Advertising ID</param>
    public void NewUser(Gender gender, int? birth_year, int? friend_count, string ios_id, string android_id, string platform
        , string device, string os, string osVersion, string sdk, string installPublisher, string installSite, string installCampaign, string installAdgroup
        , string installAd, string installKeyword, string facebookID, string android_adID)
    {
        // Arguments are forwarded in CreateNewUser's parameter order. Swapping two string
        // arguments would file the values under the wrong server fields without any error.
        CreateNewUser(gender, birth_year, friend_count, ios_id, android_id, platform, device, os, osVersion, sdk, installPublisher, installSite
            , installCampaign, installAdgroup, installAd, installKeyword, facebookID, android_adID);
    }

    /// <summary>
    /// Create New User
    /// </summary>
    /// <param name="gender">Gender</param>
    /// <param name="birth_year">Birth Year</param>
    /// <param name="friend_count">Friend Count</param>
    /// <param name="ios_id">iOS User ID</param>
    /// <param name="android_id">Android User ID</param>
    /// <param name="platform">Platform</param>
    /// <param name="device">Device</param>
    /// <param name="os">OS</param>
    /// <param name="osVersion">OS Version</param>
    /// <param name="sdk">SDK</param>
    /// <param name="installPublisher">Install Publisher</param>
    /// <param name="installSite">Install Site</param>
    /// <param name="installCampaign">Install Campaign</param>
    /// <param name="installAdgroup">Install Adgroup</param>
    /// <param name="installAd">Install Ad</param>
    /// <param name="installKeyword">Install Keyword</param>
    /// <param name="facebookID">Facebook ID</param>
    /// <param name="android_adID">Android Advertising ID</param>
    private void CreateNewUser(Gender gender, int? birth_year, int? friend_count, string ios_id, string android_id, string platform
        , string device, string os, string osVersion, string sdk, string installPublisher, string installSite, string installCampaign, string installAdgroup
        , string installAd, string installKeyword, string facebookID, string android_adID)
    {
        // Hashtable.Add throws on a duplicate key, so each FieldType must map to a distinct server
        // field name and be added at most once.
        System.Collections.Hashtable data = new System.Collections.Hashtable();

        // Unknown adds no gender entry at all. The gender value is stored as a char, 'M' or 'F',
        // not as a string.
        if (gender == Gender.Male)
        {
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Gender], 'M');
        }
        else if (gender == Gender.Female)
        {
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Gender], 'F');
        }

        // A birth year of 0 is treated like null and left out, so 0 can stand for "not given".
        if (birth_year != null && birth_year != 0)
        {
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Birth_year], birth_year.ToString());
        }
        // Unlike birth year, a friend count of 0 is kept and sent as "0". Only null is skipped.
        if (friend_count != null)
        {
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Friend_Count], friend_count.ToString());
        }
        // Strings are only checked for null, so an empty string is still added and sent.
        if(ios_id != null)
        {
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Ios_id], ios_id);
        }
        if (android_id != null)
        {
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Android_id], android_id);
        }
        if (platform != null)
        {
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Platform], platform);
        }
        if (device != null)
        {
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Device], device);
        }
        if (os != null)
        {
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Os], os);
        }
        if (osVersion != null)
        {
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.OsVersion], osVersion);
        }
        if (sdk != null)
        {
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Sdk], sdk);
        }
        if (installPublisher != null)
        {
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallPublisher], installPublisher);
        }
        if (installSite != null)
        {
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallSite], installSite);
        }
        if (installCampaign != null)
        {
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallCampaign], installCampaign);
        }
        if (installAdgroup != null)
        {
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallAdgroup], installAdgroup);
        }
        if (installAd != null)
        {
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallAd], installAd);
        }
        if (installKeyword != null)
        {
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallKeyword], installKeyword);
        }
        if (facebookID != null)
        {
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.FacebookID], facebookID);
        }
        if (android_adID != null)
        {
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.AndroidAdID], android_adID); 
        }

        // This happens when gender is Unknown, birth year is null or 0, and every other argument
        // is null. In that case nothing is queued.
        if(data.Count == 0)
        {
            GA.LogWarning("GA: No data to send with NewUser event; event will not be added to queue"); 

            return;
        }

        // Only a non-empty table reaches the queue, filed under the GA_User category.
        GA_Queue.AddItem(data, GA_Submit.CategoryType.GA_User, false);
    }
}
