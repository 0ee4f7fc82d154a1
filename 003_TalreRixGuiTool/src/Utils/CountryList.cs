/*
 * Builds a fixed, ordered set of country entries, each pairing an eCountry value cast to int with
 * an English display name, and hands them out by enumeration, as an array, or as a starting
 * position. The constructor fills the private list once in the order written, and nothing in this
 * class adds, removes or sorts entries afterwards, so a position handed out stays valid for the
 * life of the instance. GetDefaultCountryIndex compares the current region's display name with
 * each entry's name. It returns the position of the matching entry, else the position of the
 * "United States" entry, else -1. ToString on an entry yields only its name, so anything that
 * formats an entry as text shows the name while the Id stays in its field for code that reads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace TalreRix.GuiTool.Utils
{
    /// <summary>
    /// Pairs a numeric Id with the text shown for it; both fields are public and writable, and
    /// because instances are shared by reference between the list and any array from ToArray, a
    /// change made through one is seen through the other.
    /// </summary>
    internal class CountryItem
    {
        /// <summary>
        /// Display text, and also the only value GetDefaultCountryIndex compares, so its exact
        /// spelling, case aside, decides whether a region matches.
        /// </summary>
        public string Name;
        /// <summary>
        /// Holds an eCountry value converted to int; nothing here checks that it is unique or that
        /// it converts back to a defined eCountry member.
        /// </summary>
        public int Id;

        /// <summary>
        /// Takes the Id first and the name second, the reverse of the field order; neither argument
        /// is checked, so a null name is stored as given.
        /// </summary>
        public CountryItem(int id, string name)
        {
            Id = id;
            Name = name;
        }

        /// <summary>
        /// Returns the name alone, so string formatting and controls that fall back to ToString
        /// show, for example, "Canada" rather than the type name or the Id.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Exposes entries only through the non-generic IEnumerable and ToArray; there is no indexer or
    /// Count, so a caller that needs positions takes them from ToArray or from enumeration order,
    /// which is the insertion order in the constructor.
    /// </summary>
    public class CountryList : IEnumerable
    {
        /// <summary>
        /// Created in the constructor and never reassigned; no member of this class changes its
        /// contents after construction.
        /// </summary>
        private readonly List<CountryItem> _List;

        /// <summary>
        /// Adds 249 entries in alphabetical order of name; each entry's position here is the index
        /// GetDefaultCountryIndex reports, so inserting, removing or reordering a line shifts the
        /// index of every entry after it.
        /// </summary>
        public CountryList()
        {
            _List = new List<CountryItem>();
            // First entry, index 0; the enum value is cast to int because CountryItem stores Id as
            // a plain int.
            _List.Add(new CountryItem((int)eCountry.AFGHANISTAN, "Afghanistan"));
            _List.Add(new CountryItem((int)eCountry.ALAND_ISLANDS, "Aland Islands"));
            _List.Add(new CountryItem((int) eCountry.ALBANIA, "Albania"));
            _List.Add(new CountryItem((int) eCountry.ALGERIA, "Algeria"));
            _List.Add(new CountryItem((int) eCountry.AMERICAN_SAMOA, "American Samoa"));
            _List.Add(new CountryItem((int) eCountry.ANDORRA, "Andorra"));
            _List.Add(new CountryItem((int) eCountry.ANGOLA, "Angola"));
            _List.Add(new CountryItem((int) eCountry.ANGUILLA, "Anguilla"));
            _List.Add(new CountryItem((int) eCountry.ANTARCTICA, "Antarctica"));
            _List.Add(new CountryItem((int) eCountry.ANTIGUA_AND_BARBUDA, "Antigua and Barbuda"));
            _List.Add(new CountryItem((int) eCountry.ARGENTINA, "Argentina"));
            _List.Add(new CountryItem((int) eCountry.ARMENIA, "Armenia"));
            _List.Add(new CountryItem((int) eCountry.ARUBA, "Aruba"));
            _List.Add(new CountryItem((int) eCountry.AUSTRALIA, "Australia"));
            _List.Add(new CountryItem((int) eCountry.AUSTRIA, "Austria"));
            _List.Add(new CountryItem((int) eCountry.AZERBAIJAN, "Azerbaijan"));
            _List.Add(new CountryItem((int) eCountry.BAHAMAS, "Bahamas"));
            _List.Add(new CountryItem((int) eCountry.BAHRAIN, "Bahrain"));
            _List.Add(new CountryItem((int) eCountry.BANGLADESH, "Bangladesh"));
            _List.Add(new CountryItem((int) eCountry.BARBADOS, "Barbados"));
            _List.Add(new CountryItem((int) eCountry.BELARUS, "Belarus"));
            _List.Add(new CountryItem((int) eCountry.BELGIUM, "Belgium"));
            _List.Add(new CountryItem((int) eCountry.BELIZE, "Belize"));
            _List.Add(new CountryItem((int) eCountry.BENIN, "Benin"));
            _List.Add(new CountryItem((int) eCountry.BERMUDA, "Bermuda"));
            _List.Add(new CountryItem((int) eCountry.BHUTAN, "Bhutan"));
            // Names in the "Country, qualifier" form are stored in full, so GetDefaultCountryIndex
            // matches one only if the region display name carries the same qualifier word for
            // word; otherwise the fallback applies.
            _List.Add(new CountryItem((int) eCountry.BOLIVIA, "Bolivia, Plurinational State of"));
            _List.Add(new CountryItem((int) eCountry.BONAIRE_SAINT_EUSTATIUS_AND_SABA, "Bonaire, Sint Eustatius and Saba"));
            _List.Add(new CountryItem((int) eCountry.BOSNIA_AND_HERZEGOVINA, "Bosnia and Herzegovina"));
            _List.Add(new CountryItem((int) eCountry.BOTSWANA, "Botswana"));
            _List.Add(new CountryItem((int) eCountry.BOUVET_ISLAND, "Bouvet Island"));
            _List.Add(new CountryItem((int) eCountry.BRAZIL, "Brazil"));
            _List.Add(new CountryItem((int) eCountry.BRITISH_INDIAN_OCEAN_TERRITORY, "British Indian Ocean Territory"));
            _List.Add(new CountryItem((int) eCountry.BRUNEI_DARUSSALAM, "Brunei Darussalam"));
            _List.Add(new CountryItem((int) eCountry.BULGARIA, "Bulgaria"));
            _List.Add(new CountryItem((int) eCountry.BURKINA_FASO, "Burkina Faso"));
            _List.Add(new CountryItem((int) eCountry.BURUNDI, "Burundi"));
            _List.Add(new CountryItem((int) eCountry.CAMBODIA, "Cambodia"));
            _List.Add(new CountryItem((int) eCountry.CAMEROON, "Cameroon"));
            // Index 39; on a machine whose region display name is "Canada", GetDefaultCountryIndex
            // stops here and returns 39 without reaching the fallback entry.
            _List.Add(new CountryItem((int) eCountry.CANADA, "Canada"));
            _List.Add(new CountryItem((int) eCountry.CAPE_VERDE, "Cape Verde"));
            _List.Add(new CountryItem((int) eCountry.CAYMAN_ISLANDS, "Cayman Islands"));
            _List.Add(new CountryItem((int) eCountry.CENTRAL_AFRICAN_REPUBLIC, "Central African Republic"));
            _List.Add(new CountryItem((int) eCountry.CHAD, "Chad"));
            _List.Add(new CountryItem((int) eCountry.CHILE, "Chile"));
            _List.Add(new CountryItem((int) eCountry.CHINA, "China"));
            _List.Add(new CountryItem((int) eCountry.CHRISTMAS_ISLAND, "Christmas Island"));
            _List.Add(new CountryItem((int) eCountry.COCOS_KEELING_ISLANDS, "Cocos (Keeling) Islands"));
            _List.Add(new CountryItem((int) eCountry.COLOMBIA, "Colombia"));
            _List.Add(new CountryItem((int) eCountry.COMOROS, "Comoros"));
            _List.Add(new CountryItem((int) eCountry.CONGO, "Congo"));
            _List.Add(new CountryItem((int) eCountry.CONGO_THE_DEMOCRATIC_REPUBLIC_OF_THE, "Congo, the Democratic Republic of the"));
            _List.Add(new CountryItem((int) eCountry.COOK_ISLANDS, "Cook Islands"));
            _List.Add(new CountryItem((int) eCountry.COSTA_RICA, "Costa Rica"));
            // Names are written without accents, and the comparison in GetDefaultCountryIndex
            // ignores case but not diacritics, so an accented display name for this or similar
            // entries does not match.
            _List.Add(new CountryItem((int) eCountry.COTE_DIVOIRE, "Cote d'Ivoire"));
            _List.Add(new CountryItem((int) eCountry.CROATIA, "Croatia"));
            _List.Add(new CountryItem((int) eCountry.CUBA, "Cuba"));
            _List.Add(new CountryItem((int) eCountry.CURACAO, "Curacao"));
            _List.Add(new CountryItem((int) eCountry.CYPRUS, "Cyprus"));
            _List.Add(new CountryItem((int) eCountry.CZECH_REPUBLIC, "Czech Republic"));
            _List.Add(new CountryItem((int) eCountry.DENMARK, "Denmark"));
            _List.Add(new CountryItem((int) eCountry.DJIBOUTI, "Djibouti"));
            _List.Add(new CountryItem((int) eCountry.DOMINICA, "Dominica"));
            _List.Add(new CountryItem((int) eCountry.DOMINICAN_REPUBLIC, "Dominican Republic"));
            _List.Add(new CountryItem((int) eCountry.ECUADOR, "Ecuador"));
            _List.Add(new CountryItem((int) eCountry.EGYPT, "Egypt"));
            _List.Add(new CountryItem((int) eCountry.EL_SALVADOR, "El Salvador"));
            _List.Add(new CountryItem((int) eCountry.EQUATORIAL_GUINEA, "Equatorial Guinea"));
            _List.Add(new CountryItem((int) eCountry.ERITREA, "Eritrea"));
            _List.Add(new CountryItem((int) eCountry.ESTONIA, "Estonia"));
            _List.Add(new CountryItem((int) eCountry.ETHIOPIA, "Ethiopia"));
            _List.Add(new CountryItem((int) eCountry.FALKLAND_ISLANDS_MALVINAS, "Falkland Islands (Malvinas)"));
            _List.Add(new CountryItem((int) eCountry.FAROE_ISLANDS, "Faroe Islands"));
            _List.Add(new CountryItem((int) eCountry.FIJI, "Fiji"));
            _List.Add(new CountryItem((int) eCountry.FINLAND, "Finland"));
            _List.Add(new CountryItem((int) eCountry.FRANCE, "France"));
            _List.Add(new CountryItem((int) eCountry.FRENCH_GUIANA, "French Guiana"));
            _List.Add(new CountryItem((int) eCountry.FRENCH_POLYNESIA, "French Polynesia"));
            _List.Add(new CountryItem((int) eCountry.FRENCH_SOUTHERN_TERRITORIES, "French Southern Territories"));
            _List.Add(new CountryItem((int) eCountry.GABON, "Gabon"));
            _List.Add(new CountryItem((int) eCountry.GAMBIA, "Gambia"));
            _List.Add(new CountryItem((int) eCountry.GEORGIA, "Georgia"));
            _List.Add(new CountryItem((int) eCountry.GERMANY, "Germany"));
            _List.Add(new CountryItem((int) eCountry.GHANA, "Ghana"));
            _List.Add(new CountryItem((int) eCountry.GIBRALTAR, "Gibraltar"));
            _List.Add(new CountryItem((int) eCountry.GREECE, "Greece"));
            _List.Add(new CountryItem((int) eCountry.GREENLAND, "Greenland"));
            _List.Add(new CountryItem((int) eCountry.GRENADA, "Grenada"));
            _List.Add(new CountryItem((int) eCountry.GUADELOUPE, "Guadeloupe"));
            _List.Add(new CountryItem((int) eCountry.GUAM, "Guam"));
            _List.Add(new CountryItem((int) eCountry.GUATEMALA, "Guatemala"));
            _List.Add(new CountryItem((int) eCountry.GUERNSEY, "Guernsey"));
            _List.Add(new CountryItem((int) eCountry.GUINEA, "Guinea"));
            _List.Add(new CountryItem((int) eCountry.GUINEA_BISSAU, "Guinea-Bissau"));
            _List.Add(new CountryItem((int) eCountry.GUYANA, "Guyana"));
            _List.Add(new CountryItem((int) eCountry.HAITI, "Haiti"));
            _List.Add(new CountryItem((int) eCountry.HEARD_ISLAND_AND_MCDONALD_ISLANDS, "Heard Island and McDonald Islands"));
            _List.Add(new CountryItem((int) eCountry.HOLY_SEE_VATICAN_CITY_STATE, "Holy See (Vatican City State)"));
            _List.Add(new CountryItem((int) eCountry.HONDURAS, "Honduras"));
            _List.Add(new CountryItem((int) eCountry.HONG_KONG, "Hong Kong"));
            _List.Add(new CountryItem((int) eCountry.HUNGARY, "Hungary"));
            _List.Add(new CountryItem((int) eCountry.ICELAND, "Iceland"));
            _List.Add(new CountryItem((int) eCountry.INDIA, "India"));
            _List.Add(new CountryItem((int) eCountry.INDONESIA, "Indonesia"));
            _List.Add(new CountryItem((int) eCountry.IRAN_ISLAMIC_REPUBLIC_OF, "Iran, Islamic Republic of"));
            _List.Add(new CountryItem((int) eCountry.IRAQ, "Iraq"));
            _List.Add(new CountryItem((int) eCountry.IRELAND, "Ireland"));
            _List.Add(new CountryItem((int) eCountry.ISLE_OF_MAN, "Isle of Man"));
            _List.Add(new CountryItem((int) eCountry.ISRAEL, "Israel"));
            _List.Add(new CountryItem((int) eCountry.ITALY, "Italy"));
            _List.Add(new CountryItem((int) eCountry.JAMAICA, "Jamaica"));
            _List.Add(new CountryItem((int) eCountry.JAPAN, "Japan"));
            _List.Add(new CountryItem((int) eCountry.JERSEY, "Jersey"));
            _List.Add(new CountryItem((int) eCountry.JORDAN, "Jordan"));
            _List.Add(new CountryItem((int) eCountry.KAZAKHSTAN, "Kazakhstan"));
            _List.Add(new CountryItem((int) eCountry.KENYA, "Kenya"));
            _List.Add(new CountryItem((int) eCountry.KIRIBATI, "Kiribati"));
            _List.Add(new CountryItem((int) eCountry.KOREA_DEMOCRATIC_PEOPLES_REPUBLIC_OF, "Korea, Democratic People's Republic of"));
            _List.Add(new CountryItem((int) eCountry.KOREA_REPUBLIC_OF, "Korea, Republic of"));
            _List.Add(new CountryItem((int) eCountry.KUWAIT, "Kuwait"));
            _List.Add(new CountryItem((int) eCountry.KYRGYZSTAN, "Kyrgyzstan"));
            _List.Add(new CountryItem((int) eCountry.LAO_PEOPLES_DEMOCRATIC_REPUBLIC, "Lao People's Democratic Republic"));
            _List.Add(new CountryItem((int) eCountry.LATVIA, "Latvia"));
            _List.Add(new CountryItem((int) eCountry.LEBANON, "Lebanon"));
            _List.Add(new CountryItem((int) eCountry.LESOTHO, "Lesotho"));
            _List.Add(new CountryItem((int) eCountry.LIBERIA, "Liberia"));
            _List.Add(new CountryItem((int) eCountry.LIBYA, "Libya"));
            _List.Add(new CountryItem((int) eCountry.LIECHTENSTEIN, "Liechtenstein"));
            _List.Add(new CountryItem((int) eCountry.LITHUANIA, "Lithuania"));
            _List.Add(new CountryItem((int) eCountry.LUXEMBOURG, "Luxembourg"));
            _List.Add(new CountryItem((int) eCountry.MACAO, "Macao"));
            _List.Add(new CountryItem((int) eCountry.MACEDONIA_THE_FORMER_YUGOSLAV_REPUBLIC_OF, "Macedonia, the former Yugoslav Republic of"));
            _List.Add(new CountryItem((int) eCountry.MADAGASCAR, "Madagascar"));
            _List.Add(new CountryItem((int) eCountry.MALAWI, "Malawi"));
            _List.Add(new CountryItem((int) eCountry.MALAYSIA, "Malaysia"));
            _List.Add(new CountryItem((int) eCountry.MALDIVES, "Maldives"));
            _List.Add(new CountryItem((int) eCountry.MALI, "Mali"));
            _List.Add(new CountryItem((int) eCountry.MALTA, "Malta"));
            _List.Add(new CountryItem((int) eCountry.MARSHALL_ISLANDS, "Marshall Islands"));
            _List.Add(new CountryItem((int) eCountry.MARTINIQUE, "Martinique"));
            _List.Add(new CountryItem((int) eCountry.MAURITANIA, "Mauritania"));
            _List.Add(new CountryItem((int) eCountry.MAURITIUS, "Mauritius"));
            _List.Add(new CountryItem((int) eCountry.MAYOTTE, "Mayotte"));
            _List.Add(new CountryItem((int) eCountry.MEXICO, "Mexico"));
            _List.Add(new CountryItem((int) eCountry.MICRONESIA_FEDERATED_STATES_OF, "Micronesia, Federated States of"));
            _List.Add(new CountryItem((int) eCountry.MOLDOVA_REPUBLIC_OF, "Moldova, Republic of"));
            _List.Add(new CountryItem((int) eCountry.MONACO, "Monaco"));
            _List.Add(new CountryItem((int) eCountry.MONGOLIA, "Mongolia"));
            _List.Add(new CountryItem((int) eCountry.MONTENEGRO, "Montenegro"));
            _List.Add(new CountryItem((int) eCountry.MONTSERRAT, "Montserrat"));
            _List.Add(new CountryItem((int) eCountry.MOROCCO, "Morocco"));
            _List.Add(new CountryItem((int) eCountry.MOZAMBIQUE, "Mozambique"));
            _List.Add(new CountryItem((int) eCountry.MYANMAR, "Myanmar"));
            _List.Add(new CountryItem((int) eCountry.NAMIBIA, "Namibia"));
            _List.Add(new CountryItem((int) eCountry.NAURU, "Nauru"));
            _List.Add(new CountryItem((int) eCountry.NEPAL, "Nepal"));
            _List.Add(new CountryItem((int) eCountry.NETHERLANDS, "Netherlands"));
            _List.Add(new CountryItem((int) eCountry.NEW_CALEDONIA, "New Caledonia"));
            _List.Add(new CountryItem((int) eCountry.NEW_ZEALAND, "New Zealand"));
            _List.Add(new CountryItem((int) eCountry.NICARAGUA, "Nicaragua"));
            _List.Add(new CountryItem((int) eCountry.NIGER, "Niger"));
            _List.Add(new CountryItem((int) eCountry.NIGERIA, "Nigeria"));
            _List.Add(new CountryItem((int) eCountry.NIUE, "Niue"));
            _List.Add(new CountryItem((int) eCountry.NORFOLK_ISLAND, "Norfolk Island"));
            _List.Add(new CountryItem((int) eCountry.NORTHERN_MARIANA_ISLANDS, "Northern Mariana Islands"));
            _List.Add(new CountryItem((int) eCountry.NORWAY, "Norway"));
            _List.Add(new CountryItem((int) eCountry.OMAN, "Oman"));
            _List.Add(new CountryItem((int) eCountry.PAKISTAN, "Pakistan"));
            _List.Add(new CountryItem((int) eCountry.PALAU, "Palau"));
            _List.Add(new CountryItem((int) eCountry.PALESTINIAN_TERRITORY_OCCUPIED, "Palestinian Territory, Occupied"));
            _List.Add(new CountryItem((int) eCountry.PANAMA, "Panama"));
            _List.Add(new CountryItem((int) eCountry.PAPUA_NEW_GUINEA, "Papua New Guinea"));
            _List.Add(new CountryItem((int) eCountry.PARAGUAY, "Paraguay"));
            _List.Add(new CountryItem((int) eCountry.PERU, "Peru"));
            _List.Add(new CountryItem((int) eCountry.PHILIPPINES, "Philippines"));
            _List.Add(new CountryItem((int) eCountry.PITCAIRN, "Pitcairn"));
            _List.Add(new CountryItem((int) eCountry.POLAND, "Poland"));
            _List.Add(new CountryItem((int) eCountry.PORTUGAL, "Portugal"));
            _List.Add(new CountryItem((int) eCountry.PUERTO_RICO, "Puerto Rico"));
            _List.Add(new CountryItem((int) eCountry.QATAR, "Qatar"));
            _List.Add(new CountryItem((int) eCountry.REUNION, "Reunion"));
            _List.Add(new CountryItem((int) eCountry.ROMANIA, "Romania"));
            _List.Add(new CountryItem((int) eCountry.RUSSIA, "Russia"));
            _List.Add(new CountryItem((int) eCountry.RWANDA, "Rwanda"));
            _List.Add(new CountryItem((int) eCountry.SAINT_BARTHELEMY, "Saint Barthelemy"));
            _List.Add(new CountryItem((int) eCountry.SAINT_HELENA_ASCENSION_AND_TRISTAN_DA_CUNHA, "Saint Helena, Ascension and Tristan da Cunha"));
            _List.Add(new CountryItem((int) eCountry.SAINT_KITTS_AND_NEVIS, "Saint Kitts and Nevis"));
            _List.Add(new CountryItem((int) eCountry.SAINT_LUCIA, "Saint Lucia"));
            _List.Add(new CountryItem((int) eCountry.SAINT_MARTIN_FRENCH_PART, "Saint Martin (French part)"));
            _List.Add(new CountryItem((int) eCountry.SAINT_PIERRE_AND_MIQUELON, "Saint Pierre and Miquelon"));
            _List.Add(new CountryItem((int) eCountry.SAINT_VINCENT_AND_THE_GRENADINES, "Saint Vincent and the Grenadines"));
            _List.Add(new CountryItem((int) eCountry.SAMOA, "Samoa"));
            _List.Add(new CountryItem((int) eCountry.SAN_MARINO, "San Marino"));
            _List.Add(new CountryItem((int) eCountry.SAO_TOME_AND_PRINCIPE, "Sao Tome and Principe"));
            _List.Add(new CountryItem((int) eCountry.SAUDI_ARABIA, "Saudi Arabia"));
            _List.Add(new CountryItem((int) eCountry.SENEGAL, "Senegal"));
            _List.Add(new CountryItem((int) eCountry.SERBIA, "Serbia"));
            _List.Add(new CountryItem((int) eCountry.SEYCHELLES, "Seychelles"));
            _List.Add(new CountryItem((int) eCountry.SIERRA_LEONE, "Sierra Leone"));
            _List.Add(new CountryItem((int) eCountry.SINGAPORE, "Singapore"));
            _List.Add(new CountryItem((int) eCountry.SINT_MAARTEN_DUTCH_PART, "Sint Maarten (Dutch part)"));
            _List.Add(new CountryItem((int) eCountry.SLOVAKIA, "Slovakia"));
            _List.Add(new CountryItem((int) eCountry.SLOVENIA, "Slovenia"));
            _List.Add(new CountryItem((int) eCountry.SOLOMON_ISLANDS, "Solomon Islands"));
            _List.Add(new CountryItem((int) eCountry.SOMALIA, "Somalia"));
            _List.Add(new CountryItem((int) eCountry.SOUTH_AFRICA, "South Africa"));
            _List.Add(new CountryItem((int) eCountry.SOUTH_GEORGIA_AND_THE_SOUTH_SANDWICH_ISLANDS, "South Georgia and the South Sandwich Islands"));
            _List.Add(new CountryItem((int) eCountry.SOUTH_SUDAN, "South Sudan"));
            _List.Add(new CountryItem((int) eCountry.SPAIN, "Spain"));
            _List.Add(new CountryItem((int) eCountry.SRI_LANKA, "Sri Lanka"));
            _List.Add(new CountryItem((int) eCountry.SUDAN, "Sudan"));
            _List.Add(new CountryItem((int) eCountry.SURINAME, "Suriname"));
            _List.Add(new CountryItem((int) eCountry.SVALBARD_AND_JAN_MAYEN, "Svalbard and Jan Mayen"));
            _List.Add(new CountryItem((int) eCountry.SWAZILAND, "Swaziland"));
            _List.Add(new CountryItem((int) eCountry.SWEDEN, "Sweden"));
            _List.Add(new CountryItem((int) eCountry.SWITZERLAND, "Switzerland"));
            _List.Add(new CountryItem((int) eCountry.SYRIAN_ARAB_REPUBLIC, "Syrian Arab Republic"));
            _List.Add(new CountryItem((int) eCountry.TAIWAN_PROVINCE_OF_CHINA, "Taiwan, Province of China"));
            _List.Add(new CountryItem((int) eCountry.TAJIKISTAN, "Tajikistan"));
            _List.Add(new CountryItem((int) eCountry.TANZANIA_UNITED_REPUBLIC_OF, "Tanzania, United Republic of"));
            _List.Add(new CountryItem((int) eCountry.THAILAND, "Thailand"));
            _List.Add(new CountryItem((int) eCountry.TIMOR_LESTE, "Timor-Leste"));
            _List.Add(new CountryItem((int) eCountry.TOGO, "Togo"));
            _List.Add(new CountryItem((int) eCountry.TOKELAU, "Tokelau"));
            _List.Add(new CountryItem((int) eCountry.TONGA, "Tonga"));
            _List.Add(new CountryItem((int) eCountry.TRINIDAD_AND_TOBAGO, "Trinidad and Tobago"));
            _List.Add(new CountryItem((int) eCountry.TUNISIA, "Tunisia"));
            _List.Add(new CountryItem((int) eCountry.TURKEY, "Turkey"));
            _List.Add(new CountryItem((int) eCountry.TURKMENISTAN, "Turkmenistan"));
            _List.Add(new CountryItem((int) eCountry.TURKS_AND_CAICOS_ISLANDS, "Turks and Caicos Islands"));
            _List.Add(new CountryItem((int) eCountry.TUVALU, "Tuvalu"));
            _List.Add(new CountryItem((int) eCountry.UGANDA, "Uganda"));
            _List.Add(new CountryItem((int) eCountry.UKRAINE, "Ukraine"));
            _List.Add(new CountryItem((int) eCountry.UNITED_ARAB_EMIRATES, "United Arab Emirates"));
            _List.Add(new CountryItem((int) eCountry.UNITED_KINGDOM, "United Kingdom"));
            // Fallback entry at index 235; its text must stay "United States", case aside, because
            // GetDefaultCountryIndex looks for it by that literal, and without a match here a
            // machine with an unmatched region gets -1.
            _List.Add(new CountryItem((int) eCountry.UNITED_STATES, "United States"));
            _List.Add(new CountryItem((int) eCountry.UNITED_STATES_MINOR_OUTLYING_ISLANDS, "United States Minor Outlying Islands"));
            _List.Add(new CountryItem((int) eCountry.URUGUAY, "Uruguay"));
            _List.Add(new CountryItem((int) eCountry.UZBEKISTAN, "Uzbekistan"));
            _List.Add(new CountryItem((int) eCountry.VANUATU, "Vanuatu"));
            _List.Add(new CountryItem((int) eCountry.VENEZUELA_BOLIVARIAN_REPUBLIC_OF, "Venezuela, Bolivarian Republic of"));
            _List.Add(new CountryItem((int) eCountry.VIET_NAM, "Viet Nam"));
            _List.Add(new CountryItem((int) eCountry.VIRGIN_ISLANDS_BRITISH, "Virgin Islands, British"));
            _List.Add(new CountryItem((int) eCountry.VIRGIN_ISLANDS_US, "Virgin Islands, U.S."));
            _List.Add(new CountryItem((int) eCountry.WALLIS_AND_FUTUNA, "Wallis and Futuna"));
            _List.Add(new CountryItem((int) eCountry.WESTERN_SAHARA, "Western Sahara"));
            _List.Add(new CountryItem((int) eCountry.YEMEN, "Yemen"));
            _List.Add(new CountryItem((int) eCountry.ZAMBIA, "Zambia"));
            // Last entry, index 248; no "none" entry is added, so -1 from GetDefaultCountryIndex
            // is the only signal that nothing should be selected.
            _List.Add(new CountryItem((int) eCountry.ZIMBABWE, "Zimbabwe"));
        }

        /// <summary>
        /// Returns the List enumerator as the non-generic IEnumerator, so each element comes out as
        /// object and must be cast to CountryItem; since CountryItem is internal, only code in this
        /// assembly can name that type for the cast.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return _List.GetEnumerator();
        }
    
        /// <summary>
        /// Copies the item references into a new array on each call, so reordering or replacing
        /// array slots leaves this list unchanged, while edits to an item's fields are shared;
        /// array positions match the indices from GetDefaultCountryIndex.
        /// </summary>
        internal CountryItem[] ToArray()
        {
            return _List.ToArray();
        }

        /// <summary>
        /// Returns a list position, not an Id. Example: a display name of "Canada" returns 39,
        /// while a display name that matches no entry scans all 249 entries and returns 235.
        /// </summary>
        public int GetDefaultCountryIndex()
        {
            // The whole display name is compared against each entry, so any difference in wording
            // from the names above means no match for the region.
            string current_country = RegionInfo.CurrentRegion.DisplayName;
            // Must equal the fallback entry's Name text; the two are tied only by this literal.
            string default_country = "United States";

            // Stays -1 only when no entry matches either name; a caller receiving it has no
            // position to select.
            int sel_ndx = -1;
            // Scans in list order; a region match can come before or after the fallback entry, so
            // the loop cannot stop at the fallback and keeps going.
            for (int i = 0; i < _List.Count; i++)
            {
                var item = _List[i];
                // String.Compare with ignoreCase true is culture-aware and case-insensitive, so
                // "canada" and "CANADA" both equal "Canada".
                if (String.Compare(item.Name, current_country, true) == 0)
                {
                    // A region match replaces any fallback already recorded and ends the scan, so
                    // if two entries had the same matching name the first one would win.
                    sel_ndx = i;
                    break;
                }
                else if (String.Compare(item.Name, default_country, true) == 0)
                {
                    // Recorded without breaking so a later region match can still replace it; if
                    // two entries were named "United States", the later one would be kept.
                    sel_ndx = i;
                }
            }

            // Either -1 or a valid position in the list.
            return sel_ndx;
        }
    }
}
