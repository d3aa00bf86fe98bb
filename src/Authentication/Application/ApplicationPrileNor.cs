/*
 * Defines data-contract types that describe an application by name and version, plus a subclass
 * that also carries the user ID returned after successful verification. The DataMember names fix
 * the serialized keys as appName, version and userUUID, whatever the properties are later renamed
 * to.
 */
using System.Runtime.Serialization;

namespace MilaTro.Engine.PrileNor.Services.Authentication.Application
{
    /// <summary>
    /// 应用设置实体类
    /// </summary>
    [DataContract]
    public class ApplicationPrileNor
    {
        public ApplicationPrileNor() { }
        #region 应用名称
        private string _appName;
        /// <summary>
        /// 应用名称
        /// </summary>
        [DataMember(Name="appName")]
        public string appName
        {
            get { return _appName; }
            set { _appName = value; }
        }
        #endregion

        #region 应用版本
        private string _version;
        /// <summary>
        /// 应用版本
        /// </summary>
        [DataMember(Name="version")]
        public string version
        {
            get { return _version; }
            set { _version = value; }
        }
        #endregion
    }

    /// <summary>
    /// The derived type needs its own DataContract attribute for the data contract serializer to
    /// accept it. Its contract holds the inherited appName and version plus userUUID.
    /// </summary>
    [DataContract]
    public class ApplicationPrileNorUser : ApplicationPrileNor
    {
        public ApplicationPrileNorUser() { }
        #region 验证成功返回的用户ID
        private string _userUUID;
        /// <summary>
        /// 验证成功返回的用户ID
        /// </summary>
        [DataMember(Name="userUUID")]
        public string userUUID
        {
            get { return _userUUID; }
            set { _userUUID = value; }
        }
        #endregion
    }

}
