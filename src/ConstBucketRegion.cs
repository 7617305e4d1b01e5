namespace Peldarex.Aws
{
    /// <summary>
    /// Ref: https://docs.aws.amazon.com/general/latest/gr/rande.html#bc
    /// </summary>
    public static class ConstBucketRegion
    {
        /// <summary>
        /// Africa (Cape Town)
        /// </summary>
        public const string af_south_1 = "af-south-1";
        /// <summary>
        /// Asia Pacific (Hong Kong)
        /// </summary>
        public const string ap_east_1 = "ap-east-1";
        /// <summary>
        /// Asia Pacific (Tokyo)
        /// </summary>
        public const string ap_northeast_1 = "ap-northeast-1";
        /// <summary>
        /// Asia Pacific (Seoul)
        /// </summary>
        public const string ap_northeast_2 = "ap-northeast-2";
        /// <summary>
        /// Asia Pacific (Osaka)
        /// </summary>
        public const string ap_northeast_3 = "ap-northeast-3";
        /// <summary>
        /// Asia Pacific (Mumbai)
        /// </summary>
        public const string ap_south_1 = "ap-south-1";
        /// <summary>
        /// Asia Pacific (Singapore)
        /// </summary>
        public const string ap_southeast_1 = "ap-southeast-1";
        /// <summary>
        /// Asia Pacific (Sydney)
        /// </summary>
        public const string ap_southeast_2 = "ap-southeast-2";
        /// <summary>
        /// Asia Pacific (Jakarta)
        /// </summary>
        public const string ap_southeast_3 = "ap-southeast-3";
        /// <summary>
        /// Canada (Central)
        /// </summary>
        public const string ca_central_1 = "ca-central-1";
        /// <summary>
        /// Europe (Frankfurt)
        /// </summary>
        public const string eu_central_1 = "eu-central-1";
        /// <summary>
        /// Europe (Stockholm)
        /// </summary>
        public const string eu_north_1 = "eu-north-1";
        /// <summary>
        /// Europe (Milan)
        /// </summary>
        public const string eu_south_1 = "eu-south-1";
        /// <summary>
        /// Europe (Ireland)
        /// </summary>
        public const string eu_west_1 = "eu-west-1";
        /// <summary>
        /// Europe (London)
        /// </summary>
        public const string eu_west_2 = "eu-west-2";
        /// <summary>
        /// Europe (Paris)
        /// </summary>
        public const string eu_west_3 = "eu-west-3";
        /// <summary>
        /// Middle East (Bahrain)
        /// </summary>
        public const string me_south_1 = "me-south-1";
        /// <summary>
        /// South America (São Paulo)
        /// </summary>
        public const string sa_east_1 = "sa-east-1";
        /// <summary>
        /// US East (N. Virginia)
        /// </summary>
        public const string us_east_1 = "us-east-1";
        /// <summary>
        /// US East (Ohio)
        /// </summary>
        public const string us_east_2 = "us-east-2";
        /// <summary>
        /// US West (N. California)
        /// </summary>
        public const string us_west_1 = "us-west-1";
        /// <summary>
        /// US West (Oregon)
        /// </summary>
        public const string us_west_2 = "us-west-2";

        /// <summary>
        /// China (Beijing)
        /// </summary>
        public const string cn_north_1 = "cn-north-1";
        /// <summary>
        /// China (Ningxia)
        /// </summary>
        public const string cn_northwest_1 = "cn-northwest-1";

        /// <summary>
        /// AWS GovCloud (US-East)
        /// </summary>
        public const string us_gov_east_1 = "us-gov-east-1";
        /// <summary>
        /// AWS GovCloud (US-West)
        /// </summary>
        public const string us_gov_west_1 = "us-gov-west-1";

        /// <summary>
        /// AWS Secret Region(us-iso-east-1)
        /// </summary>
        public const string us_iso_east_1 = "us-iso-east-1";
        /// <summary>
        /// AWS Secret Region(us-iso-west-1)
        /// </summary>
        public const string us_iso_west_1 = "us-iso-west-1";

        /// <summary>
        /// AWS Top Secret Region(us-isob-east-1)
        /// </summary>
        public const string us_isob_east_1 = "us-isob-east-1";
    }
}
