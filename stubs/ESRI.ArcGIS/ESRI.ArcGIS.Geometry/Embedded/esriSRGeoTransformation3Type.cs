// Stand-in for ArcObjects' ESRI.ArcGIS.Geometry, which is not served: interop types formerly embedded in 022 (GARRALIA.DataInterchange.ArcGIS), moved here so each type is defined once.
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace ESRI.ArcGIS.Geometry
{
  /// <summary>
  /// Formerly embedded in 022 as a COM interop type; the Guid is the type library's.
  /// </summary>
  [Guid("9dd20edc-5cf4-4367-8dfe-2686dcd7577d")]
  public enum esriSRGeoTransformation3Type
  {
    /// <summary>
    /// Names ending in a small number such as _3 or _4 tell apart different transformations between
    /// the same two datums. The suffixes do not follow the numeric order of the codes: _3 here is
    /// 1664 while _4 is 1660.
    /// </summary>
    esriSRGeoTransformation_Monte_Mario_To_WGS_1984_3 = 1664,
    esriSRGeoTransformation_Monte_Mario_To_WGS_1984_4 = 1660,
    esriSRGeoTransformation_MOP78_To_WGS_1984_1 = 1925,
    esriSRGeoTransformation_NAD_1983_CSRS98_To_WGS_1984_1 = 1842,
    esriSRGeoTransformation_NAD_1983_CSRS98_To_WGS_1984_2 = 1946,
    esriSRGeoTransformation_NAD_1983_HARN_To_WGS_1984_2 = 1900,
    esriSRGeoTransformation_NAD_1983_HARN_To_WGS_1984_3 = 1901,
    esriSRGeoTransformation_NAD_1983_To_NAD_1983_CSRS98_4 = 1950,
    esriSRGeoTransformation_NEA74_Noumea_To_WGS_1984_1 = 1932,
    esriSRGeoTransformation_NGO_1948_To_ETRS_1989_1 = 1653,
    esriSRGeoTransformation_Nord_sahara_1959_To_WGS_1984_4 = 1815,
    esriSRGeoTransformation_Nord_sahara_1959_To_WGS_1984_5 = 1816,
    esriSRGeoTransformation_Nord_Sahara_1959_To_WGS_1984_6 = 1817,
    esriSRGeoTransformation_NTF_To_ETRS_1989_1 = 1651,
    esriSRGeoTransformation_OSNI_1952_To_WGS_1984_1 = 1955,
    esriSRGeoTransformation_petrels_1972_To_WGS_1984_1 = 1921,
    esriSRGeoTransformation_Piton_des_Neiges_To_RGR_1992_1 = 1926,
    esriSRGeoTransformation_Piton_des_Neiges_To_WGS_1984_1 = 1911,
    esriSRGeoTransformation_Point58_To_WGS_1984_1 = 1880,
    esriSRGeoTransformation_Pointe_Geologie_Perroud_1950_To_WGS_1984_1 = 1922,
    esriSRGeoTransformation_Pointe_noire_To_WGS_1984_2 = 1801,
    esriSRGeoTransformation_Pointe_noire_To_WGS_1984_3 = 1802,
    esriSRGeoTransformation_Porto_santo_1995_To_WGS_1984_2 = 1966,
    esriSRGeoTransformation_Porto_santo_1995_To_WGS_1984_3 = 1967,
    esriSRGeoTransformation_POSGAR_1998_To_SIRGAS_1 = 1774,
    esriSRGeoTransformation_POSGAR_1998_To_WGS_1984_1 = 1773,
    esriSRGeoTransformation_PSAD_1956_To_REGVEN_1 = 1769,
    esriSRGeoTransformation_PSAD_1956_To_WGS_1984_12 = 1811,
    /// <summary>
    /// Entries with a higher suffix can carry a lower code than their siblings. Here _13 is 1095
    /// while _12 is 1811, so sort by name, not by value, when grouping variants.
    /// </summary>
    esriSRGeoTransformation_PSAD_1956_To_WGS_1984_13 = 1095,
    esriSRGeoTransformation_Puerto_Rico_To_WGS_1984_3 = 1893,
    esriSRGeoTransformation_Pulkovo_1942_adj_1958_To_ETRS_1989_1 = 1644,
    esriSRGeoTransformation_Pulkovo_1942_adj_1958_To_WGS_1984_1 = 1645,
    esriSRGeoTransformation_Pulkovo_1942_adj_1983_To_ETRS_1989_1 = 1674,
    esriSRGeoTransformation_Pulkovo_1942_adj_1983_To_ETRS_1989_2 = 1775,
    esriSRGeoTransformation_Pulkovo_1942_adj_1983_To_WGS_1984_1 = 1675,
    esriSRGeoTransformation_Pulkovo_1942_To_WGS_1984_13 = 1807,
    esriSRGeoTransformation_Pulkovo_1942_To_WGS_1984_14 = 1808,
    esriSRGeoTransformation_Pulkovo_1942_To_WGS_1984_15 = 1809,
    esriSRGeoTransformation_Pulkovo_1942_To_WGS_1984_2 = 1679,
    esriSRGeoTransformation_QND_1995_To_WGS_1984_1 = 1840,
    esriSRGeoTransformation_Qornoq_1927_To_WGS_1984_1 = 1797,
    esriSRGeoTransformation_Qornoq_1927_To_WGS_1984_2 = 1798,
    esriSRGeoTransformation_REGVEN_To_WGS_1984_1 = 1768,
    esriSRGeoTransformation_Reykjavik_1900_To_WGS_1984_1 = 1994,
    esriSRGeoTransformation_RGFG_1995_To_WGS_1984_1 = 1907,
    esriSRGeoTransformation_RGF_1993_To_WGS_1984_1 = 1671,
    esriSRGeoTransformation_RGNC_1991_To_WGS_1984_1 = 1920,
    esriSRGeoTransformation_RGR_1992_To_Piton_des_Neiges_1 = 1964,
    esriSRGeoTransformation_RGR_1992_To_WGS_1984_1 = 1912,
    /// <summary>
    /// The codes in this enum range from four digits up to six digits. Store them in a field that
    /// holds at least an int.
    /// </summary>
    esriSRGeoTransformation_RRAF_1991_To_WGS_1984_1 = 4560,
    esriSRGeoTransformation_RT90_To_ETRS_1989_2 = 1787,
    esriSRGeoTransformation_RT90_To_WGS_1984_2 = 1896,
    esriSRGeoTransformation_Sainte_Anne_To_WGS_1984_1 = 1904,
    esriSRGeoTransformation_Sainte_Anne_To_WGS_1984_2 = 1905,
    esriSRGeoTransformation_Saint_Pierre_et_Miquelon_1950_To_WGS_1984_1 = 1923,
    esriSRGeoTransformation_Scoresbysund_1952_To_WGS_1984_1 = 1799,
    esriSRGeoTransformation_Selvagem_Grande_1938_To_WGS_1984_1 = 1965,
    esriSRGeoTransformation_South_Yemen_To_WGS_1984_1 = 1682,
    esriSRGeoTransformation_ST71_Belep_To_WGS_1984_1 = 1931,
    esriSRGeoTransformation_ST84_Ile_des_Pins_To_WGS_1984_1 = 1930,
    esriSRGeoTransformation_St_Vincent_1945_To_WGS_1984_1 = 1959,
    esriSRGeoTransformation_SWEREF99_To_ETRS_1989_1 = 1878,
    esriSRGeoTransformation_SWEREF99_To_WGS_1984_1 = 1879,
    esriSRGeoTransformation_S_JTSK_To_ETRS_1989_1 = 1622,
    esriSRGeoTransformation_S_JTSK_To_ETRS_1989_2 = 1624,
    esriSRGeoTransformation_S_JTSK_To_WGS_1984_1 = 1623,
    esriSRGeoTransformation_S_JTSK_To_WGS_1984_2 = 1625,
    esriSRGeoTransformation_Tahaa_To_WGS_1984_1 = 1913,
    esriSRGeoTransformation_Tahiti_To_WGS_1984_1 = 1924,
    esriSRGeoTransformation_Tete_To_WGS_1984_1 = 1683,
    esriSRGeoTransformation_Tete_To_WGS_1984_2 = 1684,
    esriSRGeoTransformation_Tete_To_WGS_1984_3 = 1685,
    esriSRGeoTransformation_Tete_To_WGS_1984_4 = 1686,
    esriSRGeoTransformation_Tete_To_WGS_1984_5 = 1687,
    esriSRGeoTransformation_Timbalai_1948_To_WGS_1984_4 = 1852,
    esriSRGeoTransformation_TM65_To_ETRS_1989_1 = 1640,
    esriSRGeoTransformation_TM65_To_WGS_1984_2 = 1641,
    esriSRGeoTransformation_TM75_To_ETRS_1989_2 = 1953,
    esriSRGeoTransformation_TM75_To_WGS_1984_2 = 1954,
    esriSRGeoTransformation_TM75_To_WGS_1984_3 = 1956,
    esriSRGeoTransformation_Yoff_To_WGS_1972_1 = 1828,

    /// <summary>
    /// The spacing between these blocks has no effect on the values; every member's code is written
    /// out explicitly.
    /// </summary>
    esriSRGeoTransformation_Amersfoort_To_ETRS_1989_mb = 1066,
    esriSRGeoTransformation_Chatham_Islands_1979_To_NZGD_2000_1 = 1082,
    esriSRGeoTransformation_Chatham_Islands_1979_To_WGS_1984_1 = 1081,
    esriSRGeoTransformation_Chatham_Island_1971_To_WGS_1984 = 1080,
    /// <summary>
    /// The suffixes 3x through 7x map to the consecutive codes 108206 through 108210. A new variant
    /// cannot be added at 108211, because WGS_1984_To_Observ_Meteor_1965 already uses that code.
    /// </summary>
    esriSRGeoTransformation_DHDN_To_WGS_1984_3x = 108206,
    esriSRGeoTransformation_DHDN_To_WGS_1984_4x = 108207,
    esriSRGeoTransformation_DHDN_To_WGS_1984_5x = 108208,
    esriSRGeoTransformation_DHDN_To_WGS_1984_6x = 108209,
    esriSRGeoTransformation_DHDN_To_WGS_1984_7x = 108210,
    esriSRGeoTransformation_EUREF_FIN_To_ETRS_1989 = 108226,
    esriSRGeoTransformation_EUREF_FIN_To_WGS_1984 = 108227,
    esriSRGeoTransformation_Israel_To_WGS_1984 = 1073,
    esriSRGeoTransformation_JGD_2000_To_WGS_1984 = 108107,
    esriSRGeoTransformation_KKJ_To_ETRS_1989_2 = 10098,
    esriSRGeoTransformation_KKJ_To_EUREF_FIN = 108229,
    esriSRGeoTransformation_KKJ_To_WGS_1984_2 = 10099,
    esriSRGeoTransformation_Jordan_To_WGS_1984 = 108233,
    esriSRGeoTransformation_La_Canoa_To_SIRGAS = 108217,
    esriSRGeoTransformation_Lisboa_Hayford_To_Datum_73_1 = 108222,
    esriSRGeoTransformation_Lisboa_Hayford_To_Datum_73_2 = 108223,
    esriSRGeoTransformation_Lisboa_Hayford_To_Lisboa_Bessel_1 = 108224,
    esriSRGeoTransformation_Lisboa_Hayford_To_Lisboa_Bessel_2 = 108225,
    esriSRGeoTransformation_Midway_1961_To_WGS_1984 = 15818,
    /// <summary>
    /// The two Midway members differ only by the _old suffix and hold separate codes, 15817 and
    /// 15818. Code that must use one of them has to name it explicitly.
    /// </summary>
    esriSRGeoTransformation_Midway_1961_To_WGS_1984_old = 15817,
    esriSRGeoTransformation_Observ_Meteor_1965_To_WGS_1984_1 = 108234,
    esriSRGeoTransformation_Palestine_1923_To_WGS_1984_1x = 108220,
    esriSRGeoTransformation_Palestine_1923_To_WGS_1984_2x = 108232,
    esriSRGeoTransformation_SWEREF99_To_RT90 = 108212,
    esriSRGeoTransformation_S_JTSK_To_Pulkovo_1942 = 108202,
    esriSRGeoTransformation_WGS_1984_To_Observ_Meteor_1965 = 108211,
    esriSRGeoTransformation_WGS_1984_To_Observ_Meteor_1965_2 = 108235,
    esriSRGeoTransformation_WGS_1984_To_RT90 = 108213,
    esriSRGeoTransformation_Accra_To_WGS_1972_BE = 1570,
    esriSRGeoTransformation_Accra_To_WGS_1984 = 1569,
    esriSRGeoTransformation_AGD_1966_To_GDA_1994_8 = 1594,
    esriSRGeoTransformation_AGD_1966_To_GDA_1994_9 = 1595,
    esriSRGeoTransformation_Amersfoort_To_ETRS_1989 = 1751,
    esriSRGeoTransformation_Aratu_To_WGS_1984_1 = 15754,
    esriSRGeoTransformation_Aratu_To_WGS_1984_2 = 1550,
    esriSRGeoTransformation_Aratu_To_WGS_1984_3 = 1551,
    esriSRGeoTransformation_Aratu_To_WGS_1984_4 = 1552,
    esriSRGeoTransformation_Belge_1972_To_WGS_1984_1 = 1609,
    esriSRGeoTransformation_Belge_1972_To_WGS_1984_2 = 1610,
    esriSRGeoTransformation_Bissau_To_WGS_1984 = 1547,
    esriSRGeoTransformation_Bogota_Bogota_To_WGS_1984 = 8174,
    esriSRGeoTransformation_Bogota_To_WGS_1984_2 = 1597,
    esriSRGeoTransformation_Chos_Malal_1914_To_Campo_Inchauspe = 1528,
    esriSRGeoTransformation_Chos_Malal_1914_To_WGS_1984 = 8517,
    esriSRGeoTransformation_Conakry_1905_To_WGS_1984 = 1517,
    esriSRGeoTransformation_Dabola_1981_To_WGS_1984 = 1518,
    esriSRGeoTransformation_Deir_ez_zor_To_WGS_1972_BE = 1584,
    esriSRGeoTransformation_Deir_ez_zor_To_WGS_1984_2 = 15741,
    esriSRGeoTransformation_Deir_ez_zor_To_WGS_1984_3 = 1586,
    esriSRGeoTransformation_Deir_ez_zor_To_WGS_1984_4 = 1587,
    esriSRGeoTransformation_DHDN_To_ETRS_1989 = 1309,
    esriSRGeoTransformation_ED_1950_To_ETRS_1989_1 = 1588,
    esriSRGeoTransformation_ED_1950_To_WGS_1984_23 = 1612,
    esriSRGeoTransformation_ED_1950_To_WGS_1984_24 = 1613,
    esriSRGeoTransformation_Egypt_1907_To_WGS_1972 = 1545,
    esriSRGeoTransformation_Egypt_1907_To_WGS_1984_3 = 1546,
    esriSRGeoTransformation_Hanoi_1972_To_WGS_1984 = 1544,
    esriSRGeoTransformation_Hito_XVIII_1963_To_WGS_1984 = 1529,
    esriSRGeoTransformation_Hungarian_1972_To_ETRS_1989_1 = 1829,
    esriSRGeoTransformation_Indian_1960_To_WGS_1972_BE = 1541,
    esriSRGeoTransformation_Indian_1960_To_WGS_1984_1 = 8532,
    esriSRGeoTransformation_Indian_1960_To_WGS_1984_2 = 1542,
    esriSRGeoTransformation_Indian_1960_To_WGS_1984_3 = 1543,
    esriSRGeoTransformation_Indian_1975_To_WGS_1984_3 = 1537,
    esriSRGeoTransformation_IRENET95_To_ETRS_1989 = 1611,
    esriSRGeoTransformation_Kalianpur_1937_To_WGS_1984_2 = 1533,
    esriSRGeoTransformation_Korean_1995_To_WGS_1984_1 = 1558,
    esriSRGeoTransformation_Malongo_1987_To_WGS_1984_2 = 1557,
    esriSRGeoTransformation_MGI_To_WGS_1984_3 = 1618,
    esriSRGeoTransformation_Minna_To_WGS_1984_3 = 1754,
    esriSRGeoTransformation_Monte_Mario_Rome_To_WGS_1984 = 8175,
    esriSRGeoTransformation_NAD_1927_To_WGS_1984_30 = 1530,
    /// <summary>
    /// This member differs from the NAD_1983_HARN_To_WGS_1984 members above only in letter case.
    /// Each name stays a distinct member with its own code, 1580 here against 1900 and 1901 there.
    /// Case-insensitive Enum.Parse of such a name can match a different member than intended.
    /// </summary>
    esriSRGeoTransformation_NAD_1983_harn_To_WGS_1984 = 1580,
    esriSRGeoTransformation_Nahrwan_1967_To_WGS_1984_4 = 1531,
    esriSRGeoTransformation_Nahrwan_1967_To_WGS_1984_5 = 1536,
    esriSRGeoTransformation_Naparima_1955_To_WGS_1984_2 = 1555,
    esriSRGeoTransformation_Naparima_1955_To_WGS_1984_3 = 1556,
    esriSRGeoTransformation_Nord_Sahara_1959_To_WGS_1972_BE = 1560,
    esriSRGeoTransformation_Nord_Sahara_1959_To_WGS_1984_3 = 8562,
    esriSRGeoTransformation_NZGDd_1949_To_WGS_1984_2 = 1564,
    esriSRGeoTransformation_NZGD_2000_To_WGS_1984_1 = 1565,
    esriSRGeoTransformation_PDO_1993_To_WGS_1972 = 1616,
    esriSRGeoTransformation_PDO_1993_To_WGS_1984_3 = 1617,
    esriSRGeoTransformation_POSGAR_To_WGS_1984_1 = 1598,
    esriSRGeoTransformation_PSAD_1956_To_WGS_1984_10 = 1582,
    esriSRGeoTransformation_PSAD_1956_To_WGS_1984_11 = 1583,
    esriSRGeoTransformation_Qatar_1974_To_WGS_1984_2 = 1562,
    esriSRGeoTransformation_Qatar_1974_To_WGS_1984_3 = 1563,
    esriSRGeoTransformation_SAD_1969_To_WGS_1984_14 = 1877,
    esriSRGeoTransformation_Samoa_1962_To_WGS_1984 = 1577,
    esriSRGeoTransformation_Sierra_Leone_1968_To_WGS_1984 = 1614,
    esriSRGeoTransformation_SIRGAS_To_WGS_1984_1 = 1581,
    esriSRGeoTransformation_South_Yemen_To_Yemen_NGN_1996 = 1539,
    esriSRGeoTransformation_Timbalai_1948_To_WGS_1984_2 = 1592,
    esriSRGeoTransformation_Timbalai_1948_To_WGS_1984_3 = 1615,
    esriSRGeoTransformation_Yemen_NGN_1996_To_WGS_1984 = 1540,

    /// <summary>
    /// Codes in the 108xxx range sit alongside four- and five-digit codes in this one enum. Nothing
    /// here separates the ranges, so each value has to be unique across the whole list.
    /// </summary>
    esriSRGeoTransformation_NTF_Paris_To_RGF_1993_1 = 108102,
    esriSRGeoTransformation_Tokyo_To_JGD_2000_1 = 15483,
    esriSRGeoTransformation_REGVEN_To_SIRGAS_1 = 1767,
    esriSRGeoTransformation_Hjorsey_1955_To_WGS_1984 = 1951,
    esriSRGeoTransformation_Tokyo_To_WGS_1984_2001 = 108106,
    esriSRGeoTransformation_Pohnpei_To_NAD_1983 = 108133,
    esriSRGeoTransformation_Bab_South_To_NAD_1983 = 108134,
    esriSRGeoTransformation_Majuro_To_NAD_1983 = 108135,
    esriSRGeoTransformation_Guam_1963_To_HARN_Rota = 108137,
    esriSRGeoTransformation_Guam_1963_To_HARN_Saipan = 108138,
    esriSRGeoTransformation_Guam_1963_To_HARN_Tinian_Sguijan = 108139,
    esriSRGeoTransformation_NGO_1948_To_WGS_1984 = 108201,
    /// <summary>
    /// These members convert a datum referenced to a non-Greenwich prime meridian to the same datum
    /// referenced to Greenwich, as their names pair a datum with and without the meridian.
    /// </summary>
    esriSRGeoTransformation_Carthage_Paris_To_Carthage = 1881,
    esriSRGeoTransformation_Gunung_Segara_Jakarta_To_Gunung_Segara = 1883,
    esriSRGeoTransformation_Lisbon_1890_Lisbon_To_Lisbon_1890 = 1991,
    esriSRGeoTransformation_Nord_Sahara_1959_Paris_To_Nord_Sahara_1959 = 1882,
    esriSRGeoTransformation_S_JTSK_Ferro_To_S_JTSK = 1884,
    esriSRGeoTransformation_Bern_1898_Bern_To_CH1903 = 1765,
    esriSRGeoTransformation_Puerto_Rico_To_NAD_1983 = 1461,
    esriSRGeoTransformation_NAD_1983_To_HARN_Iowa = 1705,
    esriSRGeoTransformation_Samoa_1962_To_HARN_EastSamoa = 1579,
    esriSRGeoTransformation_Samoa_1962_To_HARN_WestSamoa = 1578,
    esriSRGeoTransformation_Guam_1963_To_HARN_Guam = 1068,
    esriSRGeoTransformation_AGD_1966_To_GDA_1994_11_NTv2 = 1803,
    esriSRGeoTransformation_AGD_1984_To_GDA_1994_5_NTv2 = 1804,
    esriSRGeoTransformation_NZGD_1949_To_WGS_1984_3_NTv2 = 1670,
    esriSRGeoTransformation_RGF_1993_To_NTF_NTv2 = 15958,
    esriSRGeoTransformation_RGNC_1991_To_IGN72_Grande_Terre_NTv2 = 108471,
    esriSRGeoTransformation_RGNC_1991_To_NEA74_Noumea_NTv2 = 108472,
    esriSRGeoTransformation_ATS_1977_To_NAD_1983_CSRS98_NTv2_NewBrunswick = 1841,
    /// <summary>
    /// This member and the NTv2_PEI member on the next line share the value 1846, so the two names
    /// are aliases for one code. Comparing either name gives equal results. Enum.ToString and
    /// name-based XML serialization of 1846 produce only one of the two names, and which one is not
    /// defined. Readers of serialized data should accept both names.
    /// </summary>
    esriSRGeoTransformation_ATS_1977_To_NAD_1983_CSRS98_2 = 1846,
    /// <summary>
    /// This name is the second alias for 1846. Removing either alias leaves the value intact, but
    /// callers that refer to the removed name stop compiling.
    /// </summary>
    esriSRGeoTransformation_ATS_1977_To_NAD_1983_CSRS98_NTv2_PEI = 1846,
    esriSRGeoTransformation_ATS_1977_To_NAD_1983_CSRS98_NTv2_NovaScotia = 1850,
    esriSRGeoTransformation_ATS_1977_To_NAD_1983_CSRS98_NTv2_Maritimes = 108302,
    esriSRGeoTransformation_NAD_1927_CGQ77_To_NAD_1983_2 = 1575,
    esriSRGeoTransformation_NAD_1927_CGQ77_To_NAD_1983_CSRS98 = 1845,
    esriSRGeoTransformation_NAD_1927_To_NAD_1983_6 = 1573,
    esriSRGeoTransformation_NAD_1927_To_NAD_1983_CSRS98_1 = 1844,
    esriSRGeoTransformation_NAD_1927_To_NAD_1983_CSRS98_2 = 1847,
    esriSRGeoTransformation_NAD_1983_To_NAD_1983_CSRS98_1 = 1843,
    esriSRGeoTransformation_NAD_1983_To_NAD_1983_CSRS98_2 = 1848,
    esriSRGeoTransformation_NAD_1983_To_NAD_1983_CSRS98_3 = 1849,
    esriSRGeoTransformation_AGD_1984_To_GDA_1994_3 = 1559,
    esriSRGeoTransformation_Ain_el_Abd_To_WGS_1984_3 = 1055,
    esriSRGeoTransformation_Ain_El_Abd_To_WGS_1984_4 = 1056,
    esriSRGeoTransformation_Ain_El_Abd_To_WGS_1984_5 = 1057,
    esriSRGeoTransformation_Ain_El_Abd_To_WGS_1984_6 = 1058,
    esriSRGeoTransformation_KOC_To_WGS_1984_1 = 1059,
    esriSRGeoTransformation_NGN_To_WGS_1984_1 = 1060,
    esriSRGeoTransformation_KUDAMS_To_WGS_1984_1 = 1061,
    esriSRGeoTransformation_KUDAMS_To_WGS_1984_2 = 1062,
    esriSRGeoTransformation_Vientiane_1982_To_Lao_1997_1 = 1063,
    esriSRGeoTransformation_Lao_1993_To_Lao_1997_1 = 1064,
    esriSRGeoTransformation_Lao_1997_To_WGS_1984_1 = 1065,
    esriSRGeoTransformation_Minna_To_WGS_1984_11 = 1067,
    esriSRGeoTransformation_Guam_1963_To_WGS_1984_1 = 1070,
    esriSRGeoTransformation_Palestine_1923_To_Israel_1 = 1071,
    esriSRGeoTransformation_Palestine_1923_To_WGS_1984_1 = 1074,
    esriSRGeoTransformation_ED_1950_To_WGS_1984_38 = 1075,
    esriSRGeoTransformation_Luxembourg_1930_To_ETRS_1989_2 = 1078,
    esriSRGeoTransformation_Luxembourg_1930_To_WGS_1984_2 = 1079,
    esriSRGeoTransformation_Jamaica_1969_To_WGS_1972_2 = 1083,
    esriSRGeoTransformation_Jamaica_1969_To_WGS_1984_2 = 1085,
    /// <summary>
    /// This code is five digits while its siblings _2 and the WGS_1972 member are four digits, so
    /// it has to be looked up by name.
    /// </summary>
    esriSRGeoTransformation_Jamaica_1969_To_WGS_1984_3 = 15927,
    esriSRGeoTransformation_ED_1950_To_WGS_1984_37 = 1087,
    esriSRGeoTransformation_Monte_Mario_To_WGS_1984_5 = 1088,
    esriSRGeoTransformation_Monte_Mario_To_WGS_1984_6 = 1089,
    esriSRGeoTransformation_Monte_Mario_To_WGS_1984_7 = 1090,
    esriSRGeoTransformation_Monte_Mario_To_WGS_1984_8 = 1091,
    esriSRGeoTransformation_Monte_Mario_To_WGS_1984_9 = 1092,
    esriSRGeoTransformation_Monte_Mario_To_WGS_1984_10 = 1093,
    esriSRGeoTransformation_Monte_Mario_To_WGS_1984_11 = 1094,
    esriSRGeoTransformation_ED_1950_ED77_To_WGS_1984_2 = 1141,
    esriSRGeoTransformation_Nord_Sahara_1959_To_WGS_1984_2 = 1255,
    esriSRGeoTransformation_WGS_1972_BE_To_WGS_1972_1 = 1239,
    esriSRGeoTransformation_WGS_1972_BE_To_WGS_1984_1 = 1240,
    esriSRGeoTransformation_RT90_To_ETRS_1989_1 = 1437,
    esriSRGeoTransformation_ED_1950_To_WGS_1984_39 = 1853,
    esriSRGeoTransformation_Porto_Santo_1936_To_WGS_1984_1 = 1888,
    esriSRGeoTransformation_Anna_1_1965_To_WGS_1984 = 15794,
    /// <summary>
    /// Members ending in _NGA, _RN, _3PAR or _MB are separate transformations with their own codes,
    /// not formatting variants of an unsuffixed name. Sibling members without a suffix exist for
    /// some datums and not for others.
    /// </summary>
    esriSRGeoTransformation_Antigua_1943_To_WGS_1984_NGA = 15811,
    esriSRGeoTransformation_Ascension_Island_1958_To_WGS_1984 = 15797,
    esriSRGeoTransformation_Astro_1952_To_WGS_1984 = 15799,
    esriSRGeoTransformation_Ayabelle_To_WGS_1984 = 15800,
    esriSRGeoTransformation_Beacon_E_1945_To_WGS_1984 = 15796,
    esriSRGeoTransformation_Bellevue_IGN_To_WGS_1984 = 15801,
    esriSRGeoTransformation_Camp_Area_To_WGS_1984 = 15802,
    esriSRGeoTransformation_Canton_1966_To_WGS_1984 = 15803,
    esriSRGeoTransformation_Cape_Canaveral_To_WGS_1984 = 15804,
    esriSRGeoTransformation_Deception_Island_To_WGS_1984 = 15812,
    esriSRGeoTransformation_DOS_1968_To_WGS_1984 = 108259,
    esriSRGeoTransformation_DOS_71_4_To_WGS_1984 = 15798,
    esriSRGeoTransformation_Easter_Island_1967_To_WGS_1984 = 15806,
    esriSRGeoTransformation_Estonia_1937_To_WGS_1984_NGA = 108261,
    esriSRGeoTransformation_European_1979_To_WGS_1984 = 15752,
    esriSRGeoTransformation_Fort_Thomas_1955_To_WGS_1984 = 108262,
    esriSRGeoTransformation_GUX_1_To_WGS_1984 = 108263,
    esriSRGeoTransformation_Hermannskogel_To_WGS_1984 = 108264,
    esriSRGeoTransformation_ISTS_061_1968_To_WGS_1984 = 15813,
    esriSRGeoTransformation_ISTS_073_1969_To_WGS_1984 = 15808,
    esriSRGeoTransformation_Johnston_Island_1961_To_WGS_1984 = 15809,
    esriSRGeoTransformation_Kusaie_1951_To_WGS_1984 = 15810,
    esriSRGeoTransformation_LC5_1961_To_WGS_1984 = 108268,
    esriSRGeoTransformation_Pico_de_Las_Nieves_To_WGS_1984 = 15815,
    esriSRGeoTransformation_Pitcairn_1967_To_WGS_1984 = 15819,
    esriSRGeoTransformation_Reunion_To_WGS_1984_NGA = 15751,
    esriSRGeoTransformation_Santo_DOS_1965_To_WGS_1984 = 15820,
    esriSRGeoTransformation_South_Asia_Singapore_To_WGS_1984 = 108269,
    esriSRGeoTransformation_S_JTSK_To_WGS_1984_NGA = 15965,
    esriSRGeoTransformation_Tern_Island_1961_To_WGS_1984 = 15795,
    esriSRGeoTransformation_Tristan_1968_To_WGS_1984 = 15816,
    esriSRGeoTransformation_Viti_Levu_1916_To_WGS_1984 = 15821,
    esriSRGeoTransformation_Wake_Eniwetok_1960_To_WGS_1984 = 15822,
    esriSRGeoTransformation_Wake_Island_1952_To_WGS_1984 = 15823,
    esriSRGeoTransformation_Estonia_1937_To_ETRS_1989 = 108272,
    esriSRGeoTransformation_D48_To_ETRS_1989 = 108276,
    esriSRGeoTransformation_D48_To_WGS_1984 = 108277,
    esriSRGeoTransformation_ITRF_2000_To_WGS_1984 = 108280,
    esriSRGeoTransformation_ITRF_2000_To_NAD_1983_HARN = 108281,
    esriSRGeoTransformation_WGS_1984_ITRF00_To_NAD_1983_HARN = 108282,
    esriSRGeoTransformation_Ocotepeque_1935_To_WGS_1984_RN = 108283,
    esriSRGeoTransformation_Ocotepeque_1935_To_WGS_1984_3PAR = 108284,
    esriSRGeoTransformation_JAD_2001_To_WGS_1984 = 15925,
    esriSRGeoTransformation_MONREF_1997_To_MSK_1942_1 = 108286,
    esriSRGeoTransformation_MONREF_1997_To_MSK_1942_2 = 108287,
    esriSRGeoTransformation_MONREF_1997_To_Pulkovo_1942_1 = 108288,
    esriSRGeoTransformation_MONREF_1997_To_Pulkovo_1942_2 = 108289,
    esriSRGeoTransformation_MAGNA_To_SIRGAS = 108290,
    /// <summary>
    /// The eight region members take the consecutive codes 15730 to 15737, one per region number.
    /// The region number n maps to 15729 + n; for example, region 5 is 15734.
    /// </summary>
    esriSRGeoTransformation_Bogota_To_MAGNA_Region_1_MB = 15730,
    esriSRGeoTransformation_Bogota_To_MAGNA_Region_2_MB = 15731,
    esriSRGeoTransformation_Bogota_To_MAGNA_Region_3_MB = 15732,
    esriSRGeoTransformation_Bogota_To_MAGNA_Region_4_MB = 15733,
    esriSRGeoTransformation_Bogota_To_MAGNA_Region_5_MB = 15734,
    esriSRGeoTransformation_Bogota_To_MAGNA_Region_6_MB = 15735,
    esriSRGeoTransformation_Bogota_To_MAGNA_Region_7_MB = 15736,
    esriSRGeoTransformation_Bogota_To_MAGNA_Region_8_MB = 15737,

    /// <summary>
    /// The Saipan members are separate from the Guam HARN members listed earlier, which have 108137
    /// to 108139 and 1068. Choosing by area must use the full member name.
    /// </summary>
    esriSRGeoTransformation_Guam_1963_To_WGS_1984_Saipan = 108299,
    esriSRGeoTransformation_NAD_1983_HARN_To_WGS_1984_Saipan = 108300,
    /// <summary>
    /// A new member needs a code that is not used by any member above, or it becomes another alias
    /// as 1846 is. Adding it does not change the values of existing members, because every value is
    /// assigned explicitly.
    /// </summary>
    esriSRGeoTransformation_Pohnpei_To_WGS_1984 = 108303,
  }
}
