/*
 * Declares data-contract shapes for a single regulation entry and for a user's list of
 * regulations, with serialized member names fixed to lowercase keys.
 */
using System;
using System.Collections.Generic;
using MilaTro.Engine.PrileNor.Services.Authentication.Application;
using System.Runtime.Serialization;

namespace MilaTro.Engine.PrileNor.Services.Authentication.Regulations
{
    [DataContract()]
    public class Regulation
    {
        #region Public Properties
        [DataMember(Name = "id")]
        public Int32 id { get; set; }

        [DataMember(Name = "body")]
        public String body { get; set; }

        [DataMember(Name = "title")]
        public String title { get; set; }

        [DataMember(Name = "required")]
        public Boolean required { get; set; }

        /// <summary>
        /// Without DataMember, isChecked is not part of the contract, so it stays false after
        /// deserialization.
        /// </summary>
        public bool isChecked { get; set; }
        #endregion Public Properties

        #region Constructors

        public Regulation() { }
        #endregion
    }

    [DataContract()]
    public class UserRegulation : ApplicationPrileNorUser
    {
        #region Public Properties

        /// <summary>
        /// If the regulation key is absent, the list is left null rather than empty.
        /// </summary>
        [DataMember(Name = "regulation")]
        public List<Regulation> regulation { get; set; }
        #endregion Public Properties

        #region Constructors

        public UserRegulation() { }

        #endregion
    }
}
