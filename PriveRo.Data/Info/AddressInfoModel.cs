/*
 * Holds a postal address for editing and transfer, with length limits on its parts, and compares
 * it field by field with another AddressInfoModel or a stored Address. RegionCode is required and
 * must be exactly two characters long. The comparison covers every part, Region, PostIndex and
 * KLADR included, but not AddressGuid, so addresses with different guids and the same content
 * count as equal.
 */
using PriveRo.Data.Attributes;
using PriveRo.Data.Models.BaseTypes;
using System;
using System.ComponentModel.DataAnnotations;

namespace PriveRo.Data.Info
{
    public class AddressInfoModel
    {
        public Guid AddressGuid { get; set; }
        [PostIndex]
        public string PostIndex { get; set; }
        public string Region { get; set; }
        [StringLength(2, MinimumLength = 2)]
        [Required]
        public string RegionCode { get; set; }
        [StringLength(50)]
        public string District { get; set; }
        [StringLength(64)]
        public string City { get; set; }
        [StringLength(64)]
        public string Locality { get; set; }
        [StringLength(50)]
        public string Street { get; set; }
        [StringLength(100)]
        public string House { get; set; }
        [StringLength(20)]
        public string Building { get; set; }
        [StringLength(20)]
        public string Flat { get; set; }
        public string KLADR { get; set; }

        /// <summary>
        /// Assigns a fresh random guid, so a new address never carries Guid.Empty.
        /// </summary>
        public AddressInfoModel()
        {
            AddressGuid = Guid.NewGuid();
        }

        /// <summary>
        /// Copies every field, guid included, from the stored entity; address must not be null.
        /// </summary>
        public AddressInfoModel(Address address)
        {
            AddressGuid = address.AddressGuid;
            RegionCode = address.RegionCode;
            District = address.District;
            City = address.City;
            Locality = address.Locality;
            Street = address.Street;
            House = address.House;
            Building = address.Building;
            Flat = address.Flat;
            Region = address.Region;
            PostIndex = address.PostIndex;
            KLADR = address.KLADR;
        }

        /// <summary>
        /// Uses string == on each part, so null and empty differ, and any difference in case or
        /// whitespace makes the addresses unequal; the argument must not be null.
        /// </summary>
        public bool IsEqual(AddressInfoModel address)
        {
            return RegionCode == address.RegionCode
                && District == address.District
                && City == address.City
                && Locality == address.Locality
                && Street == address.Street
                && House == address.House
                && Building == address.Building
                && Flat == address.Flat
                && Region == address.Region
                && PostIndex == address.PostIndex
                && KLADR == address.KLADR;
        }

        /// <summary>
        /// Uses the same comparison against the entity, so a model built from an Address compares
        /// equal to that Address.
        /// </summary>
        public bool IsEqual(Address address)
        {
            return RegionCode == address.RegionCode
                && District == address.District
                && City == address.City
                && Locality == address.Locality
                && Street == address.Street
                && House == address.House
                && Building == address.Building
                && Flat == address.Flat
                && Region == address.Region
                && PostIndex == address.PostIndex
                && KLADR == address.KLADR;
        }
    }
}
