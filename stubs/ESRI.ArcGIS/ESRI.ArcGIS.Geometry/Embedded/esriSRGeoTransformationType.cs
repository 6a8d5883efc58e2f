// Stand-in for ArcObjects' ESRI.ArcGIS.Geometry, which is not served: interop types formerly embedded in 022 (GARRALIA.DataInterchange.ArcGIS), moved here so each type is defined once.
namespace ESRI.ArcGIS.Geometry
{
	using System.Runtime.InteropServices;

	// Summary:
	//     An esriSRGeoTransformationType datum transformation.
	//
	// Remarks:
	//     Related help topics:
	//     ArcObjects concepts: Pure Geodetic Coordinate Transformations
	[Guid("75B51D58-C5BA-11D1-BC92-0000F875BCCE")]
	public enum esriSRGeoTransformationType
	{
		// Summary:
		//     Amersfoort To WGS_1984
		esriSRGeoTransformation_Amersfoort_To_WGS1984 = 1112,
		//     ETRF_1989 (EPSG::108195) To WGS_1984
		esriSRGeoTransformation_ETRF1989_To_WGS1984 = 108195,
		//     GDA_1994 To WGS_1984
		esriSRGeoTransformation_GDA1994_To_WGS1984 = 1150,
		//     European_1987 To WGS_1984_1
		esriSRGeoTransformation_ED1987_To_WGS1984_1 = 1146,
		//     European_1950_1987 To European_1987
		esriSRGeoTransformation_ED1950_To_ED1987_2 = 1147,
		//     WGS_1972 To WGS_1984_1
		esriSRGeoTransformation_WGS1972_To_WGS1984_1 = 1237,
		//     WGS_1972 To WGS_1984_2
		esriSRGeoTransformation_WGS1972_To_WGS1984_2 = 1238,
		//     GDA_1984 To WGS_1984_2
		esriSRGeoTransformation_AGD1984_To_WGS1984_2 = 1236,
		//     Adindan To WGS_1984_1
		esriSRGeoTransformation_Adindan_To_WGS1984_1 = 1100,
		//     Adindan To WGS_1984_2
		esriSRGeoTransformation_Adindan_To_WGS1984_2 = 1101,
		//     Adindan To WGS_1984_3
		esriSRGeoTransformation_Adindan_To_WGS1984_3 = 1102,
		//     Adindan To WGS_1984_4
		esriSRGeoTransformation_Adindan_To_WGS1984_4 = 1103,
		//     Adindan To WGS_1984_5
		esriSRGeoTransformation_Adindan_To_WGS1984_5 = 1104,
		//     Adindan To WGS_1984_6
		esriSRGeoTransformation_Adindan_To_WGS1984_6 = 1105,
		//     Adindan To WGS_1984_7
		esriSRGeoTransformation_Adindan_To_WGS1984_7 = 1106,
		//     Afgooye To WGS_1984
		esriSRGeoTransformation_Afgooye_To_WGS1984 = 1107,
		//     AGD_1966 To WGS_1984
		esriSRGeoTransformation_AGD1966_To_WGS1984 = 1108,
		//     AGD_1984 To WGS_1984_1
		esriSRGeoTransformation_AGD1984_To_WGS1984_1 = 1109,
		//     Ain_el_Abd_1970 To WGS_1984_1
		esriSRGeoTransformation_AinElAbd_To_WGS1984_1 = 1110,
		//     Ain_el_Abd_1970 To WGS_1984_2
		esriSRGeoTransformation_AinElAbd_To_WGS1984_2 = 1111,
		//     Arc_1950 To WGS_1984_1
		esriSRGeoTransformation_Arc1950_To_WGS1984_1 = 1113,
		//     Arc_1950 To WGS_1984_2
		esriSRGeoTransformation_Arc1950_To_WGS1984_2 = 1114,
		//     Arc_1950 To WGS_1984_3
		esriSRGeoTransformation_Arc1950_To_WGS1984_3 = 1115,
		//     Arc_1950 To WGS_1984_4
		esriSRGeoTransformation_Arc1950_To_WGS1984_4 = 1116,
		//     Arc_1950 To WGS_1984_5
		esriSRGeoTransformation_Arc1950_To_WGS1984_5 = 1117,
		//     Arc_1950 To WGS_1984_6
		esriSRGeoTransformation_Arc1950_To_WGS1984_6 = 1118,
		//     Arc_1950 To WGS_1984_7
		esriSRGeoTransformation_Arc1950_To_WGS1984_7 = 1119,
		//     Arc_1950 To WGS_1984_8
		esriSRGeoTransformation_Arc1950_To_WGS1984_8 = 1120,
		//     Arc_1950 To WGS_1984_9
		esriSRGeoTransformation_Arc1950_To_WGS1984_9 = 1121,
		//     Arc_1960 To WGS_1984
		esriSRGeoTransformation_Arc1960_To_WGS1984 = 1122,
		//     Batavia To WGS_1984
		esriSRGeoTransformation_Batavia_To_WGS1984 = 1123,
		//     Bermuda_1957 To WGS_1984
		esriSRGeoTransformation_Bermuda1957_To_WGS1984 = 1124,
		//     Bogota_1975 To WGS_1984
		esriSRGeoTransformation_Bogota_to_WGS1984 = 1125,
		//     Bukit_Rimpah To WGS_1984
		esriSRGeoTransformation_BukitRimpah_To_WGS1984 = 1126,
		//     Campo_Inchauspe To WGS_1984
		esriSRGeoTransformation_CampoInchauspe_To_WGS1984 = 1127,
		//     Cape To WGS_1984_1
		esriSRGeoTransformation_Cape_To_WGS1984_1 = 1128,
		//     Cape To WGS_1984_2
		esriSRGeoTransformation_Cape_To_WGS1984_2 = 1129,
		//     Carthage_1934 To WGS_1984
		esriSRGeoTransformation_Carthage_To_WGS1984 = 1130,
		//     Chua To WGS_1984
		esriSRGeoTransformation_Chua_To_WGS1984 = 1131,
		//     Corrego_Alegre To WGS_1984
		esriSRGeoTransformation_CorregoAlegre_To_WGS1984 = 1132,
		//     European_1950 To WGS_1984_1
		esriSRGeoTransformation_ED1950_To_WGS1984_1 = 1133,
		//     European_1950 To WGS_1984_2
		esriSRGeoTransformation_ED1950_To_WGS1984_2 = 1134,
		//     European_1950 To WGS_1984_3
		esriSRGeoTransformation_ED1950_To_WGS1984_3 = 1135,
		//     European_1950 To WGS_1984_4
		esriSRGeoTransformation_ED1950_To_WGS1984_4 = 1136,
		//     European_1950 To WGS_1984_5
		esriSRGeoTransformation_ED1950_To_WGS1984_5 = 1137,
		//     European_1950 To WGS_1984_6
		esriSRGeoTransformation_ED1950_To_WGS1984_6 = 1138,
		//     European_1950 To WGS_1984_7
		esriSRGeoTransformation_ED1950_To_WGS1984_7 = 1139,
		//     European_1950 To WGS_1984_8
		esriSRGeoTransformation_ED1950_To_WGS1984_8 = 1140,
		//     European_1950 To WGS_1984_9
		esriSRGeoTransformation_ED1950_To_WGS1984_9 = 108275,
		//     European_1950 To WGS_1984_10
		esriSRGeoTransformation_ED1950_To_WGS1984_10 = 1142,
		//     European_1950 To WGS_1984_11
		esriSRGeoTransformation_ED1950_To_WGS1984_11 = 1143,
		//     European_1950 To WGS_1984_12
		esriSRGeoTransformation_ED1950_To_WGS1984_12 = 1144,
		//     European_1950 To WGS_1984_13
		esriSRGeoTransformation_ED1950_To_WGS1984_13 = 1145,
		//     European_1950 To WGS_1984_16
		esriSRGeoTransformation_ED1950_To_WGS1984_16 = 1245,
		//     EGYPT 1907 To WGS_1984
		esriSRGeoTransformation_Egypt1907_To_WGS1984 = 1148,
		//     GGRS_1987 To WGS_1984
		esriSRGeoTransformation_GGRS1987_To_WGS1984 = 1272,
		//     Hungarian_1972 (EPSG::108196) To ETRF_1989
		esriSRGeoTransformation_Hungarian1972_To_ETRF1989_1 = 108196,
		//     NZGD_1949 To WGS_1984
		esriSRGeoTransformation_NZGD1949_To_WGS1984 = 1151,
		//     Hu_Tzu_Shan To WGS_1984
		esriSRGeoTransformation_HuTzuShan_To_WGS1984 = 1152,
		//     Indian_1954 To WGS_1984
		esriSRGeoTransformation_Indian1954_To_WGS1984 = 1153,
		//     Indian_1975 To WGS_1984
		esriSRGeoTransformation_Indian1975_To_WGS1984 = 1154,
		//     Kandawala To WGS_1984
		esriSRGeoTransformation_Kandawala_To_WGS1984 = 1157,
		//     Kertau To WGS_1984
		esriSRGeoTransformation_Kertau_To_WGS1984 = 1158,
		//     Leigon To WGS_1984
		esriSRGeoTransformation_Leigon_To_WGS1984 = 1159,
		//     Liberia_1964 To WGS_1984
		esriSRGeoTransformation_Liberia1964_To_WGS1984 = 1160,
		//     Luzon_1911 To WGS_1984_1
		esriSRGeoTransformation_Luzon1911_To_WGS1984_1 = 1161,
		//     Luzon_1911 To WGS_1984_2
		esriSRGeoTransformation_Luzon1911_To_WGS1984_2 = 1162,
		//     M'Poraloko To WGS84
		esriSRGeoTransformation_MPoraloko_To_WGS1984 = 1163,
		//     Mahe_1971 To WGS_1984
		esriSRGeoTransformation_Mahe1971_To_WGS1984 = 1164,
		//     Massawa To WGS_1984
		esriSRGeoTransformation_Massawa_To_WGS1984 = 1165,
		//     Merchich To WGS_1984
		esriSRGeoTransformation_Merchich_To_WGS1984 = 1166,
		//     Minna To WGS_1984_1
		esriSRGeoTransformation_Minna_To_WGS1984_1 = 1167,
		//     Minna To WGS_1984_2
		esriSRGeoTransformation_Minna_To_WGS1984_2 = 1168,
		//     Monte_Mario To WGS_1984
		esriSRGeoTransformation_MonteMario_To_WGS1984 = 1169,
		//     NAD_1927 To WGS_1984_1
		esriSRGeoTransformation_NAD1927_To_WGS1984_1 = 1170,
		//     NAD_1927 To WGS_1984_2
		esriSRGeoTransformation_NAD1927_To_WGS1984_2 = 1171,
		//     NAD_1927 To WGS_1984_3
		esriSRGeoTransformation_NAD1927_To_WGS1984_3 = 1172,
		//     NAD_1927 To WGS_1984_4
		esriSRGeoTransformation_NAD1927_To_WGS1984_4 = 1173,
		//     NAD_1927 To WGS_1984_5
		esriSRGeoTransformation_NAD1927_To_WGS1984_5 = 1174,
		//     NAD_1927 To WGS_1984_6
		esriSRGeoTransformation_NAD1927_To_WGS1984_6 = 1175,
		//     NAD_1927 To WGS_1984_7
		esriSRGeoTransformation_NAD1927_To_WGS1984_7 = 1176,
		//     NAD_1927 To WGS_1984_8
		esriSRGeoTransformation_NAD1927_To_WGS1984_8 = 1177,
		//     NAD_1927 To WGS_1984_9
		esriSRGeoTransformation_NAD1927_To_WGS1984_9 = 1178,
		//     NAD_1927 To WGS_1984_10
		esriSRGeoTransformation_NAD1927_To_WGS1984_10 = 1179,
		//     NAD_1927 To WGS_1984_11
		esriSRGeoTransformation_NAD1927_To_WGS1984_11 = 1180,
		//     NAD_1927 To WGS_1984_12
		esriSRGeoTransformation_NAD1927_To_WGS1984_12 = 1181,
		//     NAD_1927 To WGS_1984_13
		esriSRGeoTransformation_NAD1927_To_WGS1984_13 = 1182,
		//     NAD_1927 To WGS_1984_14
		esriSRGeoTransformation_NAD1927_To_WGS1984_14 = 1183,
		//     NAD_1927 To WGS_1984_15
		esriSRGeoTransformation_NAD1927_To_WGS1984_15 = 1184,
		//     NAD_1927 To WGS_1984_16
		esriSRGeoTransformation_NAD1927_To_WGS1984_16 = 1185,
		//     NAD_1927 To WGS_1984_17
		esriSRGeoTransformation_NAD1927_To_WGS1984_17 = 1186,
		//     NAD_1927 To WGS_1984_18
		esriSRGeoTransformation_NAD1927_To_WGS1984_18 = 1187,
		//     NAD_1927 To WGS_1984_21
		esriSRGeoTransformation_NAD1927_To_WGS1984_21 = 1249,
		//     NAD_1927 To WGS_1984_22
		esriSRGeoTransformation_NAD1927_To_WGS1984_22 = 1250,
		//     NAD_1983 To WGS_1984_1
		esriSRGeoTransformation_NAD1983_To_WGS1984_1 = 1188,
		//     NAD_1983 To WGS_1984_2
		esriSRGeoTransformation_NAD1983_To_WGS1984_2 = 1251,
		//     NAD_1983 To WGS_1984_3
		esriSRGeoTransformation_NAD1983_To_WGS1984_3 = 1252,
		//     Nahrwan_1967 To WGS_1984_1
		esriSRGeoTransformation_Nahrwan1967_To_WGS1984_1 = 1189,
		//     Nahrwan_1967 To WGS_1984_2
		esriSRGeoTransformation_Nahrwan1967_To_WGS1984_2 = 1190,
		//     Nahrwan_1967 To WGS_1984_3
		esriSRGeoTransformation_Nahrwan1967_To_WGS1984_3 = 1191,
		//     Naparima_1972 To WGS_1984
		esriSRGeoTransformation_Naparima1972_To_WGS1984 = 1192,
		//     NTF To WGS_1984
		esriSRGeoTransformation_NTF_To_WGS1984 = 1193,
		//     OSGB_1936 To WGS_1984_1
		esriSRGeoTransformation_OSGB1936_To_WGS1984_1 = 1195,
		//     OSGB_1936 To WGS_1984_2
		esriSRGeoTransformation_OSGB1936_To_WGS1984_2 = 1196,
		//     OSGB_1936 To WGS_1984_3
		esriSRGeoTransformation_OSGB1936_To_WGS1984_3 = 1197,
		//     OSGB_1936 To WGS_1984_4
		esriSRGeoTransformation_OSGB1936_To_WGS1984_4 = 1198,
		//     OSGB_1936 To WGS_1984_5
		esriSRGeoTransformation_OSGB1936_To_WGS1984_5 = 1199,
		//     Pointe_Noire To WGS_1984
		esriSRGeoTransformation_PointeNoire_To_WGS1984 = 1200,
		//     PSAD_1956 To WGS_1984_1
		esriSRGeoTransformation_PSAD1956_To_WGS1984_1 = 1201,
		//     PSAD_1956 To WGS_1984_2
		esriSRGeoTransformation_PSAD1956_To_WGS1984_2 = 1202,
		//     PSAD_1956 To WGS_1984_3
		esriSRGeoTransformation_PSAD1956_To_WGS1984_3 = 1203,
		//     PSAD_1956 To WGS_1984_4
		esriSRGeoTransformation_PSAD1956_To_WGS1984_4 = 1204,
		//     PSAD_1956 To WGS_1984_5
		esriSRGeoTransformation_PSAD1956_To_WGS1984_5 = 1205,
		//     PSAD_1956 To WGS_1984_6
		esriSRGeoTransformation_PSAD1956_To_WGS1984_6 = 1206,
		//     PSAD_1956 To WGS_1984_7
		esriSRGeoTransformation_PSAD1956_To_WGS1984_7 = 1207,
		//     PSAD_1956 To WGS_1984_8
		esriSRGeoTransformation_PSAD1956_To_WGS1984_8 = 1208,
		//     PSAD_1956 To WGS_1984_9
		esriSRGeoTransformation_PSAD1956_To_WGS1984_9 = 1209,
		//     Qatar_1974 To WGS_1984_1
		esriSRGeoTransformation_Qatar_To_WGS1984 = 1561,
		//     QORNOQ To WGS_1984
		esriSRGeoTransformation_QORNOQ_To_WGS1984 = 8111,
		//     SAD_1969 To WGS_1984_1
		esriSRGeoTransformation_SAD1969_To_WGS1984_1 = 1864,
		//     SAD_1969 To WGS_1984_2
		esriSRGeoTransformation_SAD1969_To_WGS1984_2 = 1865,
		//     SAD_1969 To WGS_1984_3
		esriSRGeoTransformation_SAD1969_To_WGS1984_3 = 1866,
		//     SAD_1969 To WGS_1984_4
		esriSRGeoTransformation_SAD1969_To_WGS1984_4 = 1867,
		//     SAD_1969 To WGS_1984_5
		esriSRGeoTransformation_SAD1969_To_WGS1984_5 = 1868,
		//     SAD_1969 To WGS_1984_6
		esriSRGeoTransformation_SAD1969_To_WGS1984_6 = 1869,
		//     SAD_1969 To WGS_1984_7
		esriSRGeoTransformation_SAD1969_To_WGS1984_7 = 1870,
		//     SAD_1969 To WGS_1984_8
		esriSRGeoTransformation_SAD1969_To_WGS1984_8 = 1871,
		//     SAD_1969 To WGS_1984_9
		esriSRGeoTransformation_SAD1969_To_WGS1984_9 = 1872,
		//     SAD_1969 To WGS_1984_10
		esriSRGeoTransformation_SAD1969_To_WGS1984_10 = 1873,
		//     SAD_1969 To WGS_1984_11
		esriSRGeoTransformation_SAD1969_To_WGS1984_11 = 1874,
		//     SAD_1969 To WGS_1984_12
		esriSRGeoTransformation_SAD1969_To_WGS1984_12 = 1875,
		//     SAD_1969 To WGS_1984_13
		esriSRGeoTransformation_SAD1969_To_WGS1984_13 = 1876,
		//     Sapper_Hill_1943 To WGS_1984
		esriSRGeoTransformation_SapperHill1943_To_WGS1984 = 1225,
		//     Schwarzeck To WGS_1984_1
		esriSRGeoTransformation_Schwarzeck_To_WGS1984 = 1226,
		//     Schwarzeck To WGS_1984_2
		esriSRGeoTransformation_Schwarzeck_To_WGS1984_2 = 1271,
		//     Tananarive_1925 To WGS_1984
		esriSRGeoTransformation_Tananarive1925_To_WGS1984 = 1227,
		//     Timbalai_1948 To WGS_1984
		esriSRGeoTransformation_Timbalai1948_To_WGS1984 = 1228,
		//     TM65 To WGS_1984
		esriSRGeoTransformation_TM65_To_WGS1984 = 1229,
		//     Tokyo To WGS_1984_1
		esriSRGeoTransformation_Tokyo_To_WGS1984_1 = 1230,
		//     Tokyo To WGS_1984_2
		esriSRGeoTransformation_Tokyo_To_WGS1984_2 = 1231,
		//     Tokyo To WGS_1984_3
		esriSRGeoTransformation_Tokyo_To_WGS1984_3 = 1232,
		//     Tokyo To WGS_1984_4
		esriSRGeoTransformation_Tokyo_To_WGS1984_4 = 1233,
		//     Yacare To WGS_1984
		esriSRGeoTransformation_Yacare_To_WGS1984 = 1234,
		//     Zanderij To WGS_1984
		esriSRGeoTransformation_Zanderij_To_WGS1984 = 1235,
		//     Fahud To WGS_1984
		esriSRGeoTransformation_Fahud_To_WGS1984 = 1256,
		//     Herat_North To WGS_1984
		esriSRGeoTransformation_HeratNorth_To_WGS1984 = 1246,
		//     Indonesian_1974 To WGS_1984
		esriSRGeoTransformation_Indonesian1974_To_WGS1984 = 1248,
		//     Nord_Sahara_1959 To WGS_1984
		esriSRGeoTransformation_NordSahara1959_To_WGS1984 = 1253,
		//     Pulkovo_1942 To WGS_1984
		esriSRGeoTransformation_Pulkovo1942_To_WGS1984 = 1254,
		//     Voirol_Unifie_1960 To WGS_1984
		esriSRGeoTransformation_VoirolUnifie1960_To_WGS1984 = 8158,
		//     Batavia Jakarta To WGS_1984
		esriSRGeoTransformation_BataviaJakarta_To_WGS1984 = 8178,
		//     Bogota Bogota To WGS_1984
		esriSRGeoTransformation_BogotaBogota_To_WGS1984 = 8174,
		//     Monte_Mario_Rome To WGS_1984
		esriSRGeoTransformation_MonteMarioRome_To_WGS1984 = 8175,
		//     NTF_Paris To European_1950
		esriSRGeoTransformation_NTFParis_To_ED1950 = 8186,
		//     NTF_Paris To WGS_1972
		esriSRGeoTransformation_NTFParis_To_WGS1972 = 8188,
		//     NTF_Paris To WGS_1984
		esriSRGeoTransformation_NTFParis_To_WGS1984 = 8094,
		//     Tananarive_1925_Paris To WGS_1984
		esriSRGeoTransformation_Tananarive1925Paris_To_WGS1984 = 8176,
		//     Voirol_1875_Paris To WGS_1984
		esriSRGeoTransformation_Voirol1875Paris_To_WGS1984 = 8211,
		//     Voirol_Unifie_1960_Paris To WGS_1984
		esriSRGeoTransformation_VoirolUnifieParis_To_WGS1984 = 8177,
		//     GDA_1966_GeoCentric To GDA_1994_GeoCentric
		esriSRGeoTransformation_AGD1966_To_GDA1994 = 1278,
		//     GDA_1984_GeoCentric To GDA_1994_GeoCentric
		esriSRGeoTransformation_AGD1984_To_GDA1994 = 1279,
		//     Arc_1960 To WGS_1984_2
		esriSRGeoTransformation_Arc1960_To_WGS1984_2 = 1284,
		//     Arc_1960 To WGS_1984_3
		esriSRGeoTransformation_Arc1960_To_WGS1984_3 = 1285,
		//     Camacupa To WGS_1972_BE_1
		esriSRGeoTransformation_Camacupa_To_WGS1972BE_1 = 1317,
		//     Camacupa To WGS_1984_1
		esriSRGeoTransformation_Camacupa_To_WGS1984_1 = 1318,
		//     Camacupa To WGS_1984_2
		esriSRGeoTransformation_Camacupa_To_WGS1984_2 = 1319,
		//     Camacupa To WGS_1984_4
		esriSRGeoTransformation_Camacupa_To_WGS1984_4 = 1321,
		//     Camacupa To WGS_1984_5
		esriSRGeoTransformation_Camacupa_To_WGS1984_5 = 1322,
		//     Camacupa To WGS_1984_6
		esriSRGeoTransformation_Camacupa_To_WGS1984_6 = 1323,
		//     Camacupa To WGS_1984_7
		esriSRGeoTransformation_Camacupa_To_WGS1984_7 = 1324,
		//     Camacupa To WGS_1984_8
		esriSRGeoTransformation_Camacupa_To_WGS1984_8 = 1325,
		//     Camacupa To WGS_1984_10
		esriSRGeoTransformation_Camacupa_To_WGS1984_10 = 1327,
		//     European_1950 To WGS_1984_17
		esriSRGeoTransformation_ED1950_To_WGS1984_17 = 1275,
		//     Indian_1975 To WGS_1984_2
		esriSRGeoTransformation_Indian1975_To_WGS1984_2 = 1304,
		//     LKS_1994 To WGS_1984
		esriSRGeoTransformation_LKS1994_To_WGS1984 = 1283,
		//     Malongo_1987 To Mhast_1
		esriSRGeoTransformation_Malongo1987_To_Mhast_1 = 1328,
		//     Manoca To WGS_1984_1
		esriSRGeoTransformation_Manoca_To_WGS1984_1 = 1316,
		//     MGI To WGS_1984
		esriSRGeoTransformation_MGI_To_WGS1984 = 1306,
		//     Mhast To WGS_1984_1
		esriSRGeoTransformation_Mhast_To_WGS1984_1 = 1329,
		//     Malongo_1987 To WGS_1984_1
		esriSRGeoTransformation_Malongo1987_To_WGS1984_1 = 1330,
		//     Naparima_1972 To WGS_1972_BE
		esriSRGeoTransformation_Naparima1972_To_WGS1984_2 = 8212,
		//     Naparima_1972 To WGS_1984_3
		esriSRGeoTransformation_Naparima1972_To_WGS1984_3 = 1307,
		//     NTF To European_1950
		esriSRGeoTransformation_NTF_To_ED1950 = 1276,
		//     NTF To WGS_1972
		esriSRGeoTransformation_NTF_To_WGS1972 = 1277,
		//     Pulkovo_1942 To WGS_1984_3
		esriSRGeoTransformation_Pulkovo1942_To_WGS1984_3 = 1287,
		//     Pulkovo_1942 To WGS_1984_4
		esriSRGeoTransformation_Pulkovo1942_To_WGS1984_4 = 1288,
		//     Pulkovo_1942 To WGS_1984_5
		esriSRGeoTransformation_Pulkovo1942_To_WGS1984_5 = 1289,
		//     Pulkovo_1942 To WGS_1984_6
		esriSRGeoTransformation_Pulkovo1942_To_WGS1984_6 = 1290,
		//     Pulkovo_1942 To WGS_1984_7
		esriSRGeoTransformation_Pulkovo1942_To_WGS1984_7 = 1291,
		//     Pulkovo_1942 To WGS_1984_8
		esriSRGeoTransformation_Pulkovo1942_To_WGS1984_8 = 1292,
		//     Pulkovo_1942 To WGS_1984_9
		esriSRGeoTransformation_Pulkovo1942_To_WGS1984_9 = 1293,
		//     Samboja To WGS_1984
		esriSRGeoTransformation_Samboja_To_WGS1984 = 1282,
		//     Segora To WGS_1984
		esriSRGeoTransformation_Segora_To_WGS1984 = 1286,
		//     Tokyo To WGS_1984_5
		esriSRGeoTransformation_Tokyo_To_WGS1984_5 = 1305,
		//     Trinidad_1903 To WGS_1984
		esriSRGeoTransformation_Trinidad1903_To_WGS1984 = 1296,
		//     Voirol_1875 To WGS_1984
		esriSRGeoTransformation_Voirol1875_To_WGS1984 = 1294,
		//     GDA_1984_Geocentric To GDA_1994_Geocentric_2
		esriSRGeoTransformation_AGD1984_To_GDA1994_2 = 1280,
		//     Camacupa To Mhast
		esriSRGeoTransformation_Camacupa_To_WGS1984_3 = 1320,
		//     Camacupa To WGS_1984_9
		esriSRGeoTransformation_Camacupa_To_WGS1984_9 = 1326,
		//     DHDN (EPSG::108192) To ETRF_1989
		esriSRGeoTransformation_DHDN_To_ETRF1989 = 108192,
		//     European_1950 To WGS_1984_18
		esriSRGeoTransformation_ED1950_To_WGS1984_18 = 1311,
		//     Moznet To WGS_1984
		esriSRGeoTransformation_Moznet_To_WGS1984 = 1302,
		//     NAD_1983 To WGS_1984_4
		esriSRGeoTransformation_NAD1983_To_WGS1984_4 = 1308,
		//     NGO_1948 To WGS_1984
		esriSRGeoTransformation_NGO1948_To_WGS1984 = 108201,
		//     OSGB_1936 To European_1950_UKOOA
		esriSRGeoTransformation_OSGB1936_To_ED1950UKOOA = 1315,
		//     OSGB_1936 To WGS_1984_Petrobras
		esriSRGeoTransformation_OSGB1936_To_WGS1984Petrol = 1314,
		//     Pulkovo_1942 To ETRF_1989
		esriSRGeoTransformation_Pulkovo1942_To_ETRF1989 = 108198,
		//     Pulkovo_1942 To LKS_1994
		esriSRGeoTransformation_Pulkovo1942_To_LKS1994 = 1274,
		//     Pulkovo_1942 To WGS_1984_10
		esriSRGeoTransformation_Pulkovo1942_To_WGS1984_10 = 1303,
		//     RT90 To WGS_1984
		esriSRGeoTransformation_RT90_To_WGS1984 = 1680,
		//     Tete To Moznet_1
		esriSRGeoTransformation_Tete_To_Moznet_1 = 1297,
		//     Tete To Moznet_2
		esriSRGeoTransformation_Tete_To_Moznet_2 = 1298,
		//     Tete To Moznet_3
		esriSRGeoTransformation_Tete_To_Moznet_3 = 1299,
		//     Tete To Moznet_4
		esriSRGeoTransformation_Tete_To_Moznet_4 = 1300,
		//     Tete To Moznet_5
		esriSRGeoTransformation_Tete_To_Moznet_5 = 1301,
		//     Antigua_1943 To WGS_1984
		esriSRGeoTransformation_Antigua1943_To_WGS1984 = 1441,
		//     Dominica_1945 To WGS_1984
		esriSRGeoTransformation_Dominica1945_To_WGS1984 = 1442,
		//     European_1950 To WGS_1984_19
		esriSRGeoTransformation_ED1950_To_WGS1984_19 = 1440,
		//     Grenada_1953 To WGS_1984
		esriSRGeoTransformation_Grenada1953_To_WGS1984 = 1443,
		//     MGI_Ferro To WGS_1984
		esriSRGeoTransformation_MGIFerro_To_WGS1984 = 8263,
		//     Montserrat_1958 To WGS_1984
		esriSRGeoTransformation_Montserrat1958_To_WGS1984 = 1444,
		//     St_Kitts_1955 To WGS_1984
		esriSRGeoTransformation_StKitts1955_To_WGS1984 = 1445,
		//     St_Lucia_1955 To WGS_1984
		esriSRGeoTransformation_StLucia1955_To_WGS1984 = 1446,
		//     Estonia_1992 To WGS_1984
		esriSRGeoTransformation_Estonia1992_To_WGS1984 = 1333,
		//     Estonia_1992 (EPSG::108194) To ETRF_1989
		esriSRGeoTransformation_Estonia1992_To_ETRF1989 = 108194,
		//     Fahud To WGS_1984_2
		esriSRGeoTransformation_Fahud_To_WGS1984_2 = 1438,
		//     PDF_1993 To WGS_1984
		esriSRGeoTransformation_PDF1993_To_WGS1984 = 1439,
		//     Pulkovo_1942 To Estonia_1992
		esriSRGeoTransformation_Pulkovo1942_To_Estonia1992 = 1332,
		//     Pulkovo_1942 To WGS_1984_12
		esriSRGeoTransformation_Pulkovo1942_To_WGS1984_12 = 1334,
		//     GDA_1966_GeoCentric To GDA_1994_GeoCentric_2
		esriSRGeoTransformation_AGD1966_To_GDA1994_2 = 1458,
		//     GDA_1966_GeoCentric To GDA_1994_GeoCentric_3
		esriSRGeoTransformation_AGD1966_To_GDA1994_3 = 1459,
		//     GDA_1966_GeoCentric To GDA_1994_GeoCentric_4
		esriSRGeoTransformation_AGD1966_To_GDA1994_4 = 1460,
		//     Kalianpur_1937 To WGS_1984_1
		esriSRGeoTransformation_Kalianpur1937_To_WGS1984_1 = 1155,
		//     Kalianpur_1962 To WGS_1984_1
		esriSRGeoTransformation_Kalianpur1962_To_WGS1984_1 = 1247,
		//     Kalianpur_1975 To WGS_1984_1
		esriSRGeoTransformation_Kalianpur1975_To_WGS1984_1 = 1156,
		//     Abidjan_1987 To WGS_1984
		esriSRGeoTransformation_Abidjan1987_To_WGS1984 = 1470,
		//     Cape To Hartebeesthoek94
		esriSRGeoTransformation_Cape_To_Hartebeesthoek94 = 1504,
		//     CH1903Plus To CHTRF_1995
		esriSRGeoTransformation_CH1903Plus_To_CHTRF_1995 = 1509,
		//     CH_1903 To WGS_1984_2
		esriSRGeoTransformation_CH1903_To_WGS1984_2 = 1766,
		//     CHTRF_1995 To WGS_1984
		esriSRGeoTransformation_CHTRF1995_To_WGS1984 = 1511,
		//     FD_1958 To WGS_1984
		esriSRGeoTransformation_FD1958_To_WGS1984 = 1513,
		//     Hartebeesthoek_94 To WGS_1984
		esriSRGeoTransformation_Hartebeesthoek94_To_WGS1984 = 1505,
		//     Provisional_S_American_1956 To WGS_1984
		esriSRGeoTransformation_LaCanoa_To_WGS1984 = 1516,
		//     Locodjo_1965 To WGS_1984
		esriSRGeoTransformation_Locodjo1965_To_WGS1984 = 1469,
		//     NAD_1983_CSRS_98 To WGS_1984
		esriSRGeoTransformation_NAD1983_CSRS98_To_WGS1984 = 1473,
		//     Rassadiran To WGS_1984
		esriSRGeoTransformation_Rassadiran_To_WGS1984 = 1512,
		//     CH1903 To WGS_1984_1
		esriSRGeoTransformation_CH1903_To_WGS1984_1 = 1753,
		//     European_1950_1977 To WGS_1984
		esriSRGeoTransformation_ED1950_ED77_To_WGS1984 = 1514,
		//     MGI To WGS_1984_2
		esriSRGeoTransformation_MGI_To_WGS1984_2 = 8415,
		//     NAD_1983 To WGS_1984_5
		esriSRGeoTransformation_NAD1983_To_WGS1984_5 = 1515,
		//     Old_Hawaiian To WGS_1984_1
		esriSRGeoTransformation_OldHawaiian_To_WGS1984_1 = 15824,
		//     Old_Hawaiian To WGS_1984_2
		esriSRGeoTransformation_OldHawaiian_To_WGS1984_2 = 15825,
		//     Old_Hawaiian To WGS_1984_3
		esriSRGeoTransformation_OldHawaiian_To_WGS1984_3 = 15826,
		//     Old_Hawaiian To WGS_1984_4
		esriSRGeoTransformation_OldHawaiian_To_WGS1984_4 = 15827,
		//     Old_Hawaiian To WGS_1984_5
		esriSRGeoTransformation_OldHawaiian_To_WGS1984_5 = 15828,
		//     ITRF_2000 To ITRF_2005_1
		esriSRGeoTransformation_ITRF_2000_To_ITRF_2005_1 = 15698,
		/// <summary>
		/// Every value in this enum is a numeric code passed across COM interop to the toolkit.
		/// Changing any number makes the toolkit read a different transformation, or none at all,
		/// even though the C# name stays the same.
		/// </summary>
		esriSRGeoTransformation_NAD_1927_To_WGS_1984_87 = 15699,
		/// <summary>
		/// The names from this point use underscores between words, while the names above run words
		/// together, such as NAD1927. Both styles name members of the same enum. Callers must spell
		/// each one exactly as declared.
		/// </summary>
		esriSRGeoTransformation_Le_Pouce_1934_To_WGS_1984_1 = 15784,
		esriSRGeoTransformation_Solomon_1968_To_WGS_1984_1 = 15805,
		esriSRGeoTransformation_Solomon_1968_To_WGS_1984_2 = 15807,
		/// <summary>
		/// PZ_1990 appears here, and again at 640 and 643, each time with a different code. The
		/// GOST members at 643 and 644 use low codes, 1244 and 1257, even though they are declared
		/// last.
		/// </summary>
		esriSRGeoTransformation_PZ_1990_To_WGS_1984_1 = 15843,
		esriSRGeoTransformation_Mauritania_1999_To_WGS_1984_1 = 15860,
		/// <summary>
		/// NAD_1927 variants 85, 86 and 87 are declared out of order, with 87 first at 15699, 85
		/// here at 15864 and 86 at 15913. The suffix in the name does not follow the size of the
		/// code.
		/// </summary>
		esriSRGeoTransformation_NAD_1927_To_WGS_1984_85 = 15864,
		esriSRGeoTransformation_Pulkovo_1942_To_WGS_1984_16 = 15865,
		esriSRGeoTransformation_FD_1954_To_ED_1950_1 = 15866,
		esriSRGeoTransformation_PD83_To_ETRS_1989_1 = 15867,
		esriSRGeoTransformation_RD83_To_ETRS_1989_1 = 15868,
		esriSRGeoTransformation_DHDN_To_WGS_1984_3 = 15869,
		esriSRGeoTransformation_Jouik_1961_To_WGS_1984_1 = 15870,
		esriSRGeoTransformation_Nahrwan_1967_To_WGS_1984_6 = 15871,
		esriSRGeoTransformation_Karbala_1979_Polservice_To_WGS_1984_1 = 15872,
		esriSRGeoTransformation_Douala_1948_To_WGS_1984_1 = 15873,
		esriSRGeoTransformation_Nord_Sahara_1959_To_WGS_1984_7 = 15874,
		esriSRGeoTransformation_Fiji_1956_To_WGS_1984_1 = 15875,
		esriSRGeoTransformation_Fiji_1986_To_WGS_1984_1 = 15876,
		esriSRGeoTransformation_Fiji_1986_To_WGS_1984_2 = 15877,
		esriSRGeoTransformation_Vanua_Levu_1915_To_WGS_1984_1 = 15878,
		esriSRGeoTransformation_Greenland_1996_To_WGS_1984_1 = 15879,
		esriSRGeoTransformation_RGNC_1991_93_To_WGS_1984_1 = 15880,
		esriSRGeoTransformation_ST87_Ouvea_To_WGS_1984_2 = 15881,
		/// <summary>
		/// The RGNC_1991_93 members from here to 567 hold consecutive codes 15882 to 15893. The _1,
		/// _2 and _3 suffixes do not line up with those codes, because the members are interleaved
		/// by source datum.
		/// </summary>
		esriSRGeoTransformation_IGN72_Grande_Terre_To_RGNC_1991_93_1 = 15882,
		esriSRGeoTransformation_IGN56_Lifou_To_RGNC_1991_93_1 = 15883,
		esriSRGeoTransformation_IGN53_Mare_To_RGNC_1991_93_1 = 15884,
		esriSRGeoTransformation_ST87_Ouvea_To_RGNC_1991_93_1 = 15885,
		esriSRGeoTransformation_NEA74_Noumea_To_RGNC_1991_93_1 = 15886,
		esriSRGeoTransformation_IGN72_Grande_Terre_To_RGNC_1991_93_2 = 15887,
		esriSRGeoTransformation_IGN72_Grande_Terre_To_RGNC_1991_93_3 = 15888,
		esriSRGeoTransformation_NEA74_Noumea_To_RGNC_1991_93_2 = 15889,
		esriSRGeoTransformation_IGN56_Lifou_To_RGNC_1991_93_2 = 15890,
		esriSRGeoTransformation_IGN53_Mare_To_RGNC_1991_93_2 = 15891,
		esriSRGeoTransformation_ST87_Ouvea_To_RGNC_1991_93_2 = 15892,
		esriSRGeoTransformation_ST84_Ile_des_Pins_To_RGNC_1991_93_1 = 15893,
		esriSRGeoTransformation_SIRGAS_2000_To_WGS_1984_1 = 15894,
		/// <summary>
		/// Codes jump from 15894 to 15899 here, so the values are not contiguous. Never step
		/// through these members by adding one to a code.
		/// </summary>
		esriSRGeoTransformation_Scoresbysund_1952_To_Greenland_1996_1 = 15899,
		esriSRGeoTransformation_Ammassalik_1958_To_Greenland_1996_1 = 15900,
		esriSRGeoTransformation_IGN53_Mare_To_WGS_1984_3 = 15901,
		esriSRGeoTransformation_IGN56_Lifou_To_WGS_1984_3 = 15902,
		esriSRGeoTransformation_IGN72_Grande_Terre_To_WGS_1984_3 = 15903,
		esriSRGeoTransformation_NEA74_Noumea_To_WGS_1984_2 = 15904,
		esriSRGeoTransformation_LGD2006_To_WGS_1984_1 = 15908,
		esriSRGeoTransformation_ELD_1979_To_WGS_1984_8 = 15909,
		esriSRGeoTransformation_Indonesian_1974_To_DGN_1995_1 = 15911,
		esriSRGeoTransformation_DGN_1995_To_WGS_1984_1 = 15912,
		esriSRGeoTransformation_NAD_1927_To_WGS_1984_86 = 15913,
		/// <summary>
		/// The Beijing_1954 members _1 to _4 use 15918 to 15921, and _5 and _6 use 15935 and 15936.
		/// Between them come codes that belong to other datums.
		/// </summary>
		esriSRGeoTransformation_Beijing_1954_To_WGS_1984_1 = 15918,
		esriSRGeoTransformation_Beijing_1954_To_WGS_1984_2 = 15919,
		esriSRGeoTransformation_Beijing_1954_To_WGS_1984_3 = 15920,
		esriSRGeoTransformation_Beijing_1954_To_WGS_1984_4 = 15921,
		esriSRGeoTransformation_ELD_1979_To_WGS_1984_9 = 15923,
		esriSRGeoTransformation_ELD_1979_To_LGD2006_1 = 15924,
		esriSRGeoTransformation_Jamaica_1969_To_JAD_2001_1 = 15926,
		/// <summary>
		/// This value, 4461, sits far below the 15xxx codes around it. Keep it exactly as written;
		/// order in this list does not affect any member's value, because every member has an
		/// explicit number.
		/// </summary>
		esriSRGeoTransformation_NAD_1983_HARN_To_NAD_1983_NSRS2007_1 = 4461,
		esriSRGeoTransformation_NAD_1983_NSRS2007_To_WGS_1984_1 = 15931,
		esriSRGeoTransformation_Beijing_1954_To_WGS_1984_5 = 15935,
		esriSRGeoTransformation_Beijing_1954_To_WGS_1984_6 = 15936,
		esriSRGeoTransformation_Nahrwan_1967_To_WGS_1984_7 = 15937,
		esriSRGeoTransformation_Nahrwan_1967_To_WGS_1984_8 = 15938,
		/// <summary>
		/// Nahrwan_1967 members _9 and _10 follow _8 with a gap, jumping from 15938 to 15952. The
		/// code for _6 is 15871, further up.
		/// </summary>
		esriSRGeoTransformation_Nahrwan_1967_To_WGS_1984_9 = 15952,
		esriSRGeoTransformation_Nahrwan_1967_To_WGS_1984_10 = 15953,
		/// <summary>
		/// The _79_CONUS and _83 members carry codes 15851 and 15855, below the 159xx codes just
		/// before them. Look them up by name, not by position or by the size of the code.
		/// </summary>
		esriSRGeoTransformation_NAD_1927_To_WGS_1984_79_CONUS = 15851,
		esriSRGeoTransformation_NAD_1927_To_WGS_1984_83 = 15855,
		/// <summary>
		/// The _NTv2 members in this block keep the method in their names. Each is a separate code
		/// from the same datum pair's other members, for example AGD_1984_To_WGS_1984_9_NTv2, so
		/// callers must choose the member explicitly.
		/// </summary>
		esriSRGeoTransformation_AGD_1984_To_WGS_1984_9_NTv2 = 15785,
		esriSRGeoTransformation_AGD_1966_To_WGS_1984_17_NTv2 = 15786,
		/// <summary>
		/// The Spain_v2 suffix separates these members from other ED_1950 members. Both codes here,
		/// 15932 and 15933, differ from every other ED_1950 code in the enum.
		/// </summary>
		esriSRGeoTransformation_ED_1950_To_ETRS_1989_12_NTv2_Spain_v2 = 15932,
		esriSRGeoTransformation_ED_1950_To_WGS_1984_41_NTv2_Spain_v2 = 15933,
		esriSRGeoTransformation_DHDN_To_ETRS_1989_8_NTv2 = 15948,
		esriSRGeoTransformation_DHDN_To_WGS_1984_4_NTv2 = 15949,
		esriSRGeoTransformation_RD83_To_WGS_1984_1_NTv2 = 15954,
		esriSRGeoTransformation_PD83_To_WGS_1984_1_NTv2 = 15955,
		/// <summary>
		/// The D48 members from here to 626 come in pairs with consecutive codes, 108308 through
		/// 108329. The even code of each pair goes to ETRS_1989 and the odd code to WGS_1984 for
		/// the same region. Keep the pairing if members are added or moved.
		/// </summary>
		esriSRGeoTransformation_D48_To_ETRS_1989_2007 = 108308,
		esriSRGeoTransformation_D48_To_WGS_1984_2007 = 108309,
		esriSRGeoTransformation_D48_To_ETRS_1989_Zahodna_Slovenia = 108310,
		esriSRGeoTransformation_D48_To_WGS_1984_Zahodna_Slovenia = 108311,
		esriSRGeoTransformation_D48_To_ETRS_1989_Severovzhodna_Slovenia = 108312,
		esriSRGeoTransformation_D48_To_WGS_1984_Severovzhodna_Slovenia = 108313,
		esriSRGeoTransformation_D48_To_ETRS_1989_Jugovzhodna_Slovenia = 108314,
		esriSRGeoTransformation_D48_To_WGS_1984_Jugovzhodna_Slovenia = 108315,
		esriSRGeoTransformation_D48_To_ETRS_1989_Stajerska = 108316,
		esriSRGeoTransformation_D48_To_WGS_1984_Stajerska = 108317,
		esriSRGeoTransformation_D48_To_ETRS_1989_Gorenjska = 108318,
		esriSRGeoTransformation_D48_To_WGS_1984_Gorenjska = 108319,
		esriSRGeoTransformation_D48_To_ETRS_1989_Osrednja_Slovenia = 108320,
		esriSRGeoTransformation_D48_To_WGS_1984_Osrednja_Slovenia = 108321,
		esriSRGeoTransformation_D48_To_ETRS_1989_Dolenjska = 108322,
		esriSRGeoTransformation_D48_To_WGS_1984_Dolenjska = 108323,
		esriSRGeoTransformation_D48_To_ETRS_1989_Juzna_Slovenia = 108324,
		esriSRGeoTransformation_D48_To_WGS_1984_Juzna_Slovenia = 108325,
		esriSRGeoTransformation_D48_To_ETRS_1989_Primorska = 108326,
		esriSRGeoTransformation_D48_To_WGS_1984_Primorska = 108327,
		esriSRGeoTransformation_D48_To_ETRS_1989_Pomurje = 108328,
		esriSRGeoTransformation_D48_To_WGS_1984_Pomurje = 108329,
		/// <summary>
		/// Codes from here to 645 return to the lower numeric ranges after the 108xxx block, so
		/// numeric order in this list does not follow declaration order. Code that sorts or ranges
		/// over the values must not assume it does.
		/// </summary>
		esriSRGeoTransformation_Pulkovo1942_To_ETRS1989 = 1310,
		esriSRGeoTransformation_Estonia1992_To_ETRS1989 = 1331,
		/// <summary>
		/// This value, 1561, is also given to esriSRGeoTransformation_Qatar_To_WGS1984 above. C#
		/// allows two members with one value, and they compare equal. ToString and Enum.GetName may
		/// then return either name, so parse or compare these members by value, never by name text.
		/// </summary>
		esriSRGeoTransformation_Qatar1974_To_WGS1984_1 = 1561,
		/// <summary>
		/// The 3PAR, NTv2 and 7PAR members share the NZGD1949 to NZGD2000 pair but have different
		/// codes: 1566, 1568 and 1701. Their declared order does not match their numeric order.
		/// </summary>
		esriSRGeoTransformation_NZGD1949_To_NZGD2000_1_3PAR = 1566,
		esriSRGeoTransformation_NZGD1949_To_NZGD2000_3_NTv2 = 1568,
		esriSRGeoTransformation_NZGD1949_To_NZGD2000_2_7PAR = 1701,
		/// <summary>
		/// The WestAus and NSW_Vic suffixes are part of the names. Each member maps to its own
		/// code, 1593 and 1596, separate from the unsuffixed AGD to GDA1994 members above.
		/// </summary>
		esriSRGeoTransformation_AGD1984_To_GDA1994_4_NTv2_WestAus = 1593,
		esriSRGeoTransformation_AGD1966_To_GDA1994_10_NTv2_NSW_Vic = 1596,
		esriSRGeoTransformation_NGO1948_To_WGS1984_1 = 1654,
		esriSRGeoTransformation_NAD1927_CGQ77_To_NAD1983_CSRS = 1845,
		esriSRGeoTransformation_Tahaa1954_To_WGS1984_1 = 1913,
		esriSRGeoTransformation_Tahiti1952_To_WGS1984_1 = 1924,
		esriSRGeoTransformation_LittleCayman1961_To_WGS1984_2 = 15829,
		esriSRGeoTransformation_Pulkovo1942_To_PZ1990_1 = 15844,
		/// <summary>
		/// Amersfoort already has a member above with code 1112. The _3 and _4X members here are
		/// separate codes and do not replace that one.
		/// </summary>
		esriSRGeoTransformation_Amersfoort_To_WGS1984_3 = 15934,
		/// <summary>
		/// The trailing X is part of the member name as it stands. Only the number 108237 is sent
		/// to the toolkit.
		/// </summary>
		esriSRGeoTransformation_Amersfoort_To_WGS1984_4X = 108237,
		esriSRGeoTransformation_PZ1990_To_WGS1984_GOST = 1244,
		esriSRGeoTransformation_Pulkovo1995_To_PZ1990_GOST = 1257,
		/// <summary>
		/// The trailing comma after the last member is legal in C#. Adding a member after it does
		/// not change any existing value, because each member states its own number.
		/// </summary>
		esriSRGeoTransformation_NAD1983_To_HARN_OR_WA = 108291,
	}
}
