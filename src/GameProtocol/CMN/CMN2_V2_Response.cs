/*
 * Holds two reply shapes that share CodeRun "CMN2.V2". Only GoldInviteFriend (key 22) and
 * CoinInviteFriendInGame (key 31) carry DataMember codes, both optional. Every other property has
 * a CustomMember Name and no DataMember code of its own. The second class drops
 * MaxInviteFriendNumber and adds an array of GameAssetBundle entries, each with a URL, a game id
 * and an Int32 version. CashInviteFriend and Conversion here have no byte keys, unlike keys 20 and
 * 21 in CMN2_Response.
 */
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;
using System;
using System.Collections.Generic;

namespace GameProtocol.CMN
{
    public class CMN2_V2_Response : ResponseBase
    {
        public CMN2_V2_Response()
        {
            CodeRun = "CMN2.V2";
        }
        public CMN2_V2_Response(Dictionary<byte, object> data)
            : base(data)
        {
            CodeRun = "CMN2.V2";
        }

        [CustomMember(Name = "CashInviteFriend")]
        public long CashInviteFriend
        {
            get;
            set;
        }
        [CustomMember(Name = "Conversion")]
        public long Conversion
        {
            get;
            set;
        }

        [DataMember(Code = (byte)CMN_ParameterCode.GoldInviteFriend, IsOptional = true)]
        public long GoldInviteFriend { get; set; }

        [DataMember(Code = (byte)CMN_ParameterCode.CoinInviteFriendInGame, IsOptional = true)]
        public long CoinInviteFriendInGame { get; set; }

        [CustomMember(Name = "Hotline")]
        public string Hotline
        {
            get;
            set;
        }
        
        /// <summary>
        /// The Name strings differ in case from the property names ("urlAtlasExchange" against
        /// UrlAtlasExChange), so anything that looks these up must use the attribute string
        /// exactly.
        /// </summary>
        [CustomMember(Name = "urlAtlasExchange")]
        public string UrlAtlasExChange
        {
            get;
            set;
        }

        [CustomMember(Name = "urlAtlasMission")]
        public string UrlAtlasMission
        {
            get;
            set;
        }

        [CustomMember(Name = "urlAtlasIAP")]
        public string UrlAtlasIAP
        {
            get;
            set;
        }

        [CustomMember(Name = "maxInviteFriendNumber")]
        public int MaxInviteFriendNumber { get; set; }
    }

    /// <summary>
    /// Same CodeRun as CMN2_V2_Response, so CodeRun alone does not tell the two classes apart.
    /// </summary>
    public class CMN2_V2_Response1 : ResponseBase
    {
        public CMN2_V2_Response1()
        {
            CodeRun = "CMN2.V2";
        }
        public CMN2_V2_Response1(Dictionary<byte, object> data)
            : base(data)
        {
            CodeRun = "CMN2.V2";
        }

        [CustomMember(Name = "CashInviteFriend")]
        public long CashInviteFriend
        {
            get;
            set;
        }
        [CustomMember(Name = "Conversion")]
        public long Conversion
        {
            get;
            set;
        }

        [DataMember(Code = (byte)CMN_ParameterCode.GoldInviteFriend, IsOptional = true)]
        public long GoldInviteFriend { get; set; }

        [DataMember(Code = (byte)CMN_ParameterCode.CoinInviteFriendInGame, IsOptional = true)]
        public long CoinInviteFriendInGame { get; set; }

        [CustomMember(Name = "Hotline")]
        public string Hotline
        {
            get;
            set;
        }
       
        [CustomMember(Name = "urlAtlasExchange")]
        public string UrlAtlasExChange
        {
            get;
            set;
        }

        [CustomMember(Name = "urlAtlasMission")]
        public string UrlAtlasMission
        {
            get;
            set;
        }

        [CustomMember(Name = "urlAtlasIAP")]
        public string UrlAtlasIAP
        {
            get;
            set;
        }
      


        [CustomMember(Name = "GameAssetBundles")]
        public GameAssetBundle[] GameAssetBundles { get; set; }
        /// <summary>
        /// Plain data holder with a parameterless constructor and public setters on all three
        /// properties.
        /// </summary>
        public class GameAssetBundle
        {
            public GameAssetBundle() { }
            public string AssetBundleUrl { get; set; }
            public string GameId { get; set; }
            public Int32 BundleVersion { get; set; }
        }
      
    }
}
