/*
 * Holds shared static lookup data for staging and turns a SiteHistGrouping's site or histology
 * codes into range strings. A private constructor, run once when the static field instance is
 * initialized, replaces siteList and histList with fixed ordered code lists and fills the
 * element-to-role and element-to-item-number dictionaries. FormatSiteCodes and FormatHistCodes
 * walk a group's codes in order. They use each code's position in the matching master list, not
 * its numeric value, to decide where a contiguous run ends. DataElementToTableRole looks roles up
 * in a dictionary, while TableRoleToDataElement converts by numeric value instead.
 */
using System.Collections.Generic;
using System.Resources;
using System;

namespace TNM_Staging {
    /// <summary>
    /// All state and methods are static. The sealed class with a private constructor lets one
    /// object be built during type initialization, and building that object is what loads the data
    /// below.
    /// </summary>
    public sealed class GlobalData {

		/// <summary>
		/// Called only from the initializer of the static field instance, so it runs once, before
		/// any static field is first read. It assigns fresh populated lists to siteList and
		/// histList, replacing the empty ones made by their field initializers. It fills
		/// elementRoleMap and elementNAACCRMap with Dictionary.Add, which throws ArgumentException
		/// on a repeated key, so each DataElement may appear only once in each map. An exception
		/// here surfaces as a TypeInitializationException on first use of the class.
		/// </summary>
		private GlobalData() {

			// Site codes are three-digit strings in ascending order with gaps. The formatters
			// treat two codes as contiguous when they are neighbours in this list, not when their
			// numbers differ by one. For example, "006" and "008" sit at indices 6 and 7, so a
			// group holding "005", "006" and "008" formats as "005-008". Inserting a new code
			// between two neighbours splits ranges that used to span them: after adding "007", a
			// group of "006" and "008" would format as "006, 008".
			siteList = new List<string>(new string[] {
                "000",
                "001",
                "002",
                "003",
                "004",
                "005",
                "006",
                "008",
                "009",
                "019",
                "020",
                "021",
                "022",
                "023",
                "024",
                "028",
                "029",
                "030",
                "031",
                "039",
                "040",
                "041",
                "048",
                "049",
                "050",
                "051",
                "052",
                "058",
                "059",
                "060",
                "061",
                "062",
                "068",
                "069",
                "079",
                "080",
                "081",
                "088",
                "089",
                "090",
                "091",
                "098",
                "099",
                "100",
                "101",
                "102",
                "103",
                "104",
                "108",
                "109",
                "110",
                "111",
                "112",
                "113",
                "118",
                "119",
                "129",
                "130",
                "131",
                "132",
                "138",
                "139",
                "140",
                "142",
                "148",
                "150",
                "151",
                "152",
                "153",
                "154",
                "155",
                "158",
                "159",
                "160",
                "161",
                "162",
                "163",
                "164",
                "165",
                "166",
                "168",
                "169",
                "170",
                "171",
                "172",
                "173",
                "178",
                "179",
                "180",
                "181",
                "182",
                "183",
                "184",
                "185",
                "186",
                "187",
                "188",
                "189",
                "199",
                "209",
                "210",
                "211",
                "212",
                "218",
                "220",
                "221",
                "239",
                "240",
                "241",
                "248",
                "249",
                "250",
                "251",
                "252",
                "253",
                "254",
                "257",
                "258",
                "259",
                "260",
                "268",
                "269",
                "300",
                "301",
                "310",
                "311",
                "312",
                "313",
                "318",
                "319",
                "320",
                "321",
                "322",
                "323",
                "328",
                "329",
                "339",
                "340",
                "341",
                "342",
                "343",
                "348",
                "349",
                "379",
                "380",
                "381",
                "382",
                "383",
                "384",
                "388",
                "390",
                "398",
                "399",
                "400",
                "401",
                "402",
                "403",
                "408",
                "409",
                "410",
                "411",
                "412",
                "413",
                "414",
                "418",
                "419",
                "420",
                "421",
                "422",
                "423",
                "424",
                "440",
                "441",
                "442",
                "443",
                "444",
                "445",
                "446",
                "447",
                "448",
                "449",
                "470",
                "471",
                "472",
                "473",
                "474",
                "475",
                "476",
                "478",
                "479",
                "480",
                "481",
                "482",
                "488",
                "490",
                "491",
                "492",
                "493",
                "494",
                "495",
                "496",
                "498",
                "499",
                "500",
                "501",
                "502",
                "503",
                "504",
                "505",
                "506",
                "508",
                "509",
                "510",
                "511",
                "512",
                "518",
                "519",
                "529",
                "530",
                "531",
                "538",
                "539",
                "540",
                "541",
                "542",
                "543",
                "548",
                "549",
                "559",
                "569",
                "570",
                "571",
                "572",
                "573",
                "574",
                "577",
                "578",
                "579",
                "589",
                "600",
                "601",
                "602",
                "608",
                "609",
                "619",
                "620",
                "621",
                "629",
                "630",
                "631",
                "632",
                "637",
                "638",
                "639",
                "649",
                "659",
                "669",
                "670",
                "671",
                "672",
                "673",
                "674",
                "675",
                "676",
                "677",
                "678",
                "679",
                "680",
                "681",
                "688",
                "689",
                "690",
                "691",
                "692",
                "693",
                "694",
                "695",
                "696",
                "698",
                "699",
                "700",
                "701",
                "709",
                "710",
                "711",
                "712",
                "713",
                "714",
                "715",
                "716",
                "717",
                "718",
                "719",
                "720",
                "721",
                "722",
                "723",
                "724",
                "725",
                "728",
                "729",
                "739",
                "740",
                "741",
                "749",
                "750",
                "751",
                "752",
                "753",
                "754",
                "755",
                "758",
                "759",
                "760",
                "761",
                "762",
                "763",
                "764",
                "765",
                "767",
                "768",
                "770",
                "771",
                "772",
                "773",
                "774",
                "775",
                "778",
                "779",
                "809",
            });

			// Histology codes are four-digit strings in ascending order and serve FormatHistCodes
			// the way siteList serves FormatSiteCodes. Neighbours here count as contiguous even
			// across a numeric gap: "8005" and "8010" sit at indices 5 and 6, so a group holding
			// both formats as "8005-8010".
			histList = new List<string>(new string[] {
                "8000",
                "8001",
                "8002",
                "8003",
                "8004",
                "8005",
                "8010",
                "8011",
                "8012",
                "8013",
                "8014",
                "8015",
                "8020",
                "8021",
                "8022",
                "8030",
                "8031",
                "8032",
                "8033",
                "8034",
                "8035",
                "8040",
                "8041",
                "8042",
                "8043",
                "8044",
                "8045",
                "8046",
                "8050",
                "8051",
                "8052",
                "8053",
                "8060",
                "8070",
                "8071",
                "8072",
                "8073",
                "8074",
                "8075",
                "8076",
                "8077",
                "8078",
                "8080",
                "8081",
                "8082",
                "8083",
                "8084",
                "8090",
                "8091",
                "8092",
                "8093",
                "8094",
                "8095",
                "8096",
                "8097",
                "8098",
                "8100",
                "8101",
                "8102",
                "8103",
                "8110",
                "8120",
                "8121",
                "8122",
                "8123",
                "8124",
                "8130",
                "8131",
                "8140",
                "8141",
                "8142",
                "8143",
                "8144",
                "8145",
                "8146",
                "8147",
                "8148",
                "8149",
                "8150",
                "8151",
                "8152",
                "8153",
                "8154",
                "8155",
                "8156",
                "8157",
                "8160",
                "8161",
                "8162",
                "8170",
                "8171",
                "8172",
                "8173",
                "8174",
                "8175",
                "8180",
                "8190",
                "8191",
                "8200",
                "8201",
                "8202",
                "8204",
                "8210",
                "8211",
                "8212",
                "8213",
                "8214",
                "8215",
                "8220",
                "8221",
                "8230",
                "8231",
                "8240",
                "8241",
                "8242",
                "8243",
                "8244",
                "8245",
                "8246",
                "8247",
                "8248",
                "8249",
                "8250",
                "8251",
                "8252",
                "8253",
                "8254",
                "8255",
                "8260",
                "8261",
                "8262",
                "8263",
                "8264",
                "8270",
                "8271",
                "8272",
                "8280",
                "8281",
                "8290",
                "8300",
                "8310",
                "8311",
                "8312",
                "8313",
                "8314",
                "8315",
                "8316",
                "8317",
                "8318",
                "8319",
                "8320",
                "8321",
                "8322",
                "8323",
                "8324",
                "8325",
                "8330",
                "8331",
                "8332",
                "8333",
                "8334",
                "8335",
                "8336",
                "8337",
                "8340",
                "8341",
                "8342",
                "8343",
                "8344",
                "8345",
                "8346",
                "8347",
                "8350",
                "8360",
                "8361",
                "8370",
                "8371",
                "8372",
                "8373",
                "8374",
                "8375",
                "8380",
                "8381",
                "8382",
                "8383",
                "8384",
                "8390",
                "8391",
                "8392",
                "8400",
                "8401",
                "8402",
                "8403",
                "8404",
                "8405",
                "8406",
                "8407",
                "8408",
                "8409",
                "8410",
                "8413",
                "8420",
                "8430",
                "8440",
                "8441",
                "8442",
                "8443",
                "8444",
                "8450",
                "8451",
                "8452",
                "8453",
                "8454",
                "8460",
                "8461",
                "8462",
                "8463",
                "8470",
                "8471",
                "8472",
                "8473",
                "8480",
                "8481",
                "8482",
                "8490",
                "8500",
                "8501",
                "8502",
                "8503",
                "8504",
                "8505",
                "8506",
                "8507",
                "8508",
                "8510",
                "8512",
                "8513",
                "8514",
                "8520",
                "8521",
                "8522",
                "8523",
                "8524",
                "8525",
                "8530",
                "8540",
                "8541",
                "8542",
                "8543",
                "8550",
                "8551",
                "8560",
                "8561",
                "8562",
                "8570",
                "8571",
                "8572",
                "8573",
                "8574",
                "8575",
                "8576",
                "8580",
                "8581",
                "8582",
                "8583",
                "8584",
                "8585",
                "8586",
                "8587",
                "8588",
                "8589",
                "8590",
                "8591",
                "8592",
                "8593",
                "8600",
                "8601",
                "8602",
                "8610",
                "8620",
                "8621",
                "8622",
                "8623",
                "8630",
                "8631",
                "8632",
                "8633",
                "8634",
                "8640",
                "8641",
                "8642",
                "8650",
                "8660",
                "8670",
                "8671",
                "8680",
                "8681",
                "8682",
                "8683",
                "8690",
                "8691",
                "8692",
                "8693",
                "8700",
                "8710",
                "8711",
                "8712",
                "8713",
                "8720",
                "8721",
                "8722",
                "8723",
                "8725",
                "8726",
                "8727",
                "8728",
                "8730",
                "8740",
                "8741",
                "8742",
                "8743",
                "8744",
                "8745",
                "8746",
                "8750",
                "8760",
                "8761",
                "8762",
                "8770",
                "8771",
                "8772",
                "8773",
                "8774",
                "8780",
                "8790",
                "8800",
                "8801",
                "8802",
                "8803",
                "8804",
                "8805",
                "8806",
                "8810",
                "8811",
                "8812",
                "8813",
                "8814",
                "8815",
                "8820",
                "8821",
                "8822",
                "8823",
                "8824",
                "8825",
                "8826",
                "8827",
                "8830",
                "8831",
                "8832",
                "8833",
                "8834",
                "8835",
                "8836",
                "8840",
                "8841",
                "8842",
                "8850",
                "8851",
                "8852",
                "8853",
                "8854",
                "8855",
                "8856",
                "8857",
                "8858",
                "8860",
                "8861",
                "8862",
                "8870",
                "8880",
                "8881",
                "8890",
                "8891",
                "8892",
                "8893",
                "8894",
                "8895",
                "8896",
                "8897",
                "8898",
                "8900",
                "8901",
                "8902",
                "8903",
                "8904",
                "8905",
                "8910",
                "8912",
                "8920",
                "8921",
                "8930",
                "8931",
                "8932",
                "8933",
                "8934",
                "8935",
                "8936",
                "8940",
                "8941",
                "8950",
                "8951",
                "8959",
                "8960",
                "8963",
                "8964",
                "8965",
                "8966",
                "8967",
                "8970",
                "8971",
                "8972",
                "8973",
                "8974",
                "8980",
                "8981",
                "8982",
                "8983",
                "8990",
                "8991",
                "9000",
                "9010",
                "9011",
                "9012",
                "9013",
                "9014",
                "9015",
                "9016",
                "9020",
                "9030",
                "9040",
                "9041",
                "9042",
                "9043",
                "9044",
                "9050",
                "9051",
                "9052",
                "9053",
                "9054",
                "9055",
                "9060",
                "9061",
                "9062",
                "9063",
                "9064",
                "9065",
                "9070",
                "9071",
                "9072",
                "9073",
                "9080",
                "9081",
                "9082",
                "9083",
                "9084",
                "9085",
                "9090",
                "9091",
                "9100",
                "9101",
                "9102",
                "9103",
                "9104",
                "9105",
                "9110",
                "9120",
                "9121",
                "9122",
                "9123",
                "9124",
                "9125",
                "9130",
                "9131",
                "9132",
                "9133",
                "9135",
                "9136",
                "9140",
                "9141",
                "9142",
                "9150",
                "9160",
                "9161",
                "9170",
                "9171",
                "9172",
                "9173",
                "9174",
                "9175",
                "9180",
                "9181",
                "9182",
                "9183",
                "9184",
                "9185",
                "9186",
                "9187",
                "9191",
                "9192",
                "9193",
                "9194",
                "9195",
                "9200",
                "9210",
                "9220",
                "9221",
                "9230",
                "9231",
                "9240",
                "9241",
                "9242",
                "9243",
                "9250",
                "9251",
                "9252",
                "9260",
                "9261",
                "9262",
                "9270",
                "9271",
                "9272",
                "9273",
                "9274",
                "9275",
                "9280",
                "9281",
                "9282",
                "9290",
                "9300",
                "9301",
                "9302",
                "9310",
                "9311",
                "9312",
                "9320",
                "9321",
                "9322",
                "9330",
                "9340",
                "9341",
                "9342",
                "9350",
                "9351",
                "9352",
                "9360",
                "9361",
                "9362",
                "9363",
                "9364",
                "9365",
                "9370",
                "9371",
                "9372",
                "9373",
                "9380",
                "9381",
                "9382",
                "9383",
                "9384",
                "9390",
                "9391",
                "9392",
                "9393",
                "9394",
                "9400",
                "9401",
                "9410",
                "9411",
                "9412",
                "9413",
                "9420",
                "9421",
                "9423",
                "9424",
                "9430",
                "9440",
                "9441",
                "9442",
                "9444",
                "9450",
                "9451",
                "9460",
                "9470",
                "9471",
                "9472",
                "9473",
                "9474",
                "9480",
                "9490",
                "9491",
                "9492",
                "9493",
                "9500",
                "9501",
                "9502",
                "9503",
                "9504",
                "9505",
                "9506",
                "9507",
                "9508",
                "9510",
                "9511",
                "9512",
                "9513",
                "9514",
                "9520",
                "9521",
                "9522",
                "9523",
                "9530",
                "9531",
                "9532",
                "9533",
                "9534",
                "9535",
                "9537",
                "9538",
                "9539",
                "9540",
                "9541",
                "9550",
                "9560",
                "9561",
                "9562",
                "9570",
                "9571",
                "9580",
                "9581",
                "9582",
                "9590",
                "9591",
                "9596",
                "9597",
                "9650",
                "9651",
                "9652",
                "9653",
                "9654",
                "9655",
                "9659",
                "9661",
                "9662",
                "9663",
                "9664",
                "9665",
                "9667",
                "9670",
                "9671",
                "9673",
                "9675",
                "9678",
                "9679",
                "9680",
                "9684",
                "9687",
                "9688",
                "9689",
                "9690",
                "9691",
                "9695",
                "9698",
                "9699",
                "9700",
                "9701",
                "9702",
                "9705",
                "9708",
                "9709",
                "9712",
                "9714",
                "9716",
                "9717",
                "9718",
                "9719",
                "9724",
                "9725",
                "9726",
                "9727",
                "9728",
                "9729",
                "9731",
                "9732",
                "9733",
                "9734",
                "9735",
                "9737",
                "9738",
                "9740",
                "9741",
                "9742",
                "9750",
                "9751",
                "9752",
                "9753",
                "9754",
                "9755",
                "9756",
                "9757",
                "9758",
                "9759",
                "9760",
                "9761",
                "9762",
                "9764",
                "9765",
                "9766",
                "9767",
                "9768",
                "9769",
                "9800",
                "9801",
                "9805",
                "9806",
                "9807",
                "9808",
                "9809",
                "9811",
                "9812",
                "9813",
                "9814",
                "9815",
                "9816",
                "9817",
                "9818",
                "9820",
                "9823",
                "9826",
                "9827",
                "9831",
                "9832",
                "9833",
                "9834",
                "9835",
                "9836",
                "9837",
                "9840",
                "9860",
                "9861",
                "9863",
                "9865",
                "9866",
                "9867",
                "9869",
                "9870",
                "9871",
                "9872",
                "9873",
                "9874",
                "9875",
                "9876",
                "9891",
                "9895",
                "9896",
                "9897",
                "9898",
                "9910",
                "9911",
                "9920",
                "9930",
                "9931",
                "9940",
                "9945",
                "9946",
                "9948",
                "9950",
                "9960",
                "9961",
                "9962",
                "9963",
                "9964",
                "9965",
                "9966",
                "9967",
                "9970",
                "9971",
                "9975",
                "9980",
                "9982",
                "9983",
                "9984",
                "9985",
                "9986",
                "9987",
                "9989",
                "9991",
                "9992",
            });

			//Create a map between AJCC tables and absctract roles
			//Role values are valid table numbers
			elementRoleMap.Add(DataElement.CLINICAL_T, TNMTableRole.CLINICAL_T);
			elementRoleMap.Add(DataElement.CLINICAL_N, TNMTableRole.CLINICAL_N);
			elementRoleMap.Add(DataElement.CLINICAL_M, TNMTableRole.CLINICAL_M);
			elementRoleMap.Add(DataElement.PATHOLOGIC_T, TNMTableRole.PATHOLOGIC_T);
			elementRoleMap.Add(DataElement.PATHOLOGIC_N, TNMTableRole.PATHOLOGIC_N);
			elementRoleMap.Add(DataElement.PATHOLOGIC_M, TNMTableRole.PATHOLOGIC_M);
			// The two stage-group elements pair with roles whose names lack the _GRP suffix.
			// DataElementToTableRole reads these pairs, but TableRoleToDataElement ignores this
			// map and converts by numeric value, so the two directions agree only while the enums
			// keep matching values.
			elementRoleMap.Add(DataElement.CLINICAL_STAGE_GRP, TNMTableRole.CLINICAL_STAGE);
			elementRoleMap.Add(DataElement.PATHOLOGIC_STAGE_GRP, TNMTableRole.PATHOLOGIC_STAGE);
			// SSF1 through SSF25 pair one-to-one by name. TNMTableRole.SSF25 is also the upper
			// bound of the range check in TableRoleToDataElement, so a role whose value is above
			// SSF25 maps back to DataElement.NONE.
			elementRoleMap.Add(DataElement.SSF1, TNMTableRole.SSF1);
			elementRoleMap.Add(DataElement.SSF2, TNMTableRole.SSF2);
			elementRoleMap.Add(DataElement.SSF3, TNMTableRole.SSF3);
			elementRoleMap.Add(DataElement.SSF4, TNMTableRole.SSF4);
			elementRoleMap.Add(DataElement.SSF5, TNMTableRole.SSF5);
			elementRoleMap.Add(DataElement.SSF6, TNMTableRole.SSF6);
			elementRoleMap.Add(DataElement.SSF7, TNMTableRole.SSF7);
			elementRoleMap.Add(DataElement.SSF8, TNMTableRole.SSF8);
			elementRoleMap.Add(DataElement.SSF9, TNMTableRole.SSF9);
			elementRoleMap.Add(DataElement.SSF10, TNMTableRole.SSF10);
			elementRoleMap.Add(DataElement.SSF11, TNMTableRole.SSF11);
			elementRoleMap.Add(DataElement.SSF12, TNMTableRole.SSF12);
			elementRoleMap.Add(DataElement.SSF13, TNMTableRole.SSF13);
			elementRoleMap.Add(DataElement.SSF14, TNMTableRole.SSF14);
			elementRoleMap.Add(DataElement.SSF15, TNMTableRole.SSF15);
			elementRoleMap.Add(DataElement.SSF16, TNMTableRole.SSF16);
			elementRoleMap.Add(DataElement.SSF17, TNMTableRole.SSF17);
			elementRoleMap.Add(DataElement.SSF18, TNMTableRole.SSF18);
			elementRoleMap.Add(DataElement.SSF19, TNMTableRole.SSF19);
			elementRoleMap.Add(DataElement.SSF20, TNMTableRole.SSF20);
			elementRoleMap.Add(DataElement.SSF21, TNMTableRole.SSF21);
			elementRoleMap.Add(DataElement.SSF22, TNMTableRole.SSF22);
			elementRoleMap.Add(DataElement.SSF23, TNMTableRole.SSF23);
			elementRoleMap.Add(DataElement.SSF24, TNMTableRole.SSF24);
			elementRoleMap.Add(DataElement.SSF25, TNMTableRole.SSF25);

			//Create a map between the roles and data elements of the tool and NAACCR item numbers
			//Once NAACCR is normalized along its data elements, this will no longer be necessary.
			elementNAACCRMap.Add(DataElement.PRIMARY_SITE, 400);
			// PRIMARY_SITE through TNM_EDITION have item numbers but no entry in elementRoleMap,
			// so DataElementToTableRole returns TNMTableRole.NONE for each of them.
			elementNAACCRMap.Add(DataElement.HIST_ICD_O_3, 522);
			elementNAACCRMap.Add(DataElement.YEAR_OF_DIAGNOSIS, 390);
			elementNAACCRMap.Add(DataElement.AGE, 230);
			elementNAACCRMap.Add(DataElement.BEHAV, 523);
			elementNAACCRMap.Add(DataElement.GRADE, 440);
			elementNAACCRMap.Add(DataElement.SEX, 220);
			elementNAACCRMap.Add(DataElement.TNM_EDITION, 1060);

			// The two descriptor elements are likewise absent from elementRoleMap. The clinical
			// and pathologic stage groups appear in both maps under the same DataElement key.
			elementNAACCRMap.Add(DataElement.TNM_CLIN_DESCRIPTOR, 980);
			elementNAACCRMap.Add(DataElement.TNM_PATH_DESCRIPTOR, 920);
			elementNAACCRMap.Add(DataElement.CLINICAL_STAGE_GRP, 970);
			elementNAACCRMap.Add(DataElement.PATHOLOGIC_STAGE_GRP, 910);

			// The SSF item numbers do not form one sequence: SSF1 to SSF6 step by 10 from 2880 to
			// 2930, and SSF7 to SSF25 run by one from 2861 to 2879. A number therefore cannot be
			// computed from the SSF index, so each entry is listed explicitly.
			elementNAACCRMap.Add(DataElement.SSF1, 2880);
			elementNAACCRMap.Add(DataElement.SSF2, 2890);
			elementNAACCRMap.Add(DataElement.SSF3, 2900);
			elementNAACCRMap.Add(DataElement.SSF4, 2910);
			elementNAACCRMap.Add(DataElement.SSF5, 2920);
			elementNAACCRMap.Add(DataElement.SSF6, 2930);
			elementNAACCRMap.Add(DataElement.SSF7, 2861);
			elementNAACCRMap.Add(DataElement.SSF8, 2862);
			elementNAACCRMap.Add(DataElement.SSF9, 2863);
			elementNAACCRMap.Add(DataElement.SSF10, 2864);
			elementNAACCRMap.Add(DataElement.SSF11, 2865);
			elementNAACCRMap.Add(DataElement.SSF12, 2866);
			elementNAACCRMap.Add(DataElement.SSF13, 2867);
			elementNAACCRMap.Add(DataElement.SSF14, 2868);
			elementNAACCRMap.Add(DataElement.SSF15, 2869);
			elementNAACCRMap.Add(DataElement.SSF16, 2870);
			elementNAACCRMap.Add(DataElement.SSF17, 2871);
			elementNAACCRMap.Add(DataElement.SSF18, 2872);
			elementNAACCRMap.Add(DataElement.SSF19, 2873);
			elementNAACCRMap.Add(DataElement.SSF20, 2874);
			elementNAACCRMap.Add(DataElement.SSF21, 2875);
			elementNAACCRMap.Add(DataElement.SSF22, 2876);
			elementNAACCRMap.Add(DataElement.SSF23, 2877);
			elementNAACCRMap.Add(DataElement.SSF24, 2878);
			elementNAACCRMap.Add(DataElement.SSF25, 2879);

			// Clinical and pathologic T, N and M elements are keyed in both maps, so each has both
			// a table role and an item number.
			elementNAACCRMap.Add(DataElement.CLINICAL_T, 940);
			elementNAACCRMap.Add(DataElement.CLINICAL_N, 950);
			elementNAACCRMap.Add(DataElement.CLINICAL_M, 960);

			elementNAACCRMap.Add(DataElement.PATHOLOGIC_T, 880);
			elementNAACCRMap.Add(DataElement.PATHOLOGIC_N, 890);
			elementNAACCRMap.Add(DataElement.PATHOLOGIC_M, 900);

			// The derived stage groups get item numbers only. They have no elementRoleMap entry,
			// so DataElementToTableRole returns TNMTableRole.NONE for them.
			elementNAACCRMap.Add(DataElement.DERIVED_CLINICAL_STAGE_GRP, 3650);
			elementNAACCRMap.Add(DataElement.DERIVED_PATHOLOGIC_STAGE_GRP, 3655);

		}

		#region Methods

		/// <summary>
		/// Converts a group of site codes to a contiguous, delimited range string
		/// </summary>
		/// <param name="group">The group of sites to format</param>
		/// <returns>a formatted string containing the site group values</returns>
		public static string FormatSiteCodes(SiteHistGrouping group) {

			// Builds the result by appending one piece per run of contiguous codes. An empty
			// siteCodes list skips all work and returns the empty string. Both group and
			// group.siteCodes must be non-null, or reading Count throws NullReferenceException.
			string formatted = "";

			if (group.siteCodes.Count > 0) {

				// current is the first code of the run still open. That run is written out only
				// when a gap is found or the list ends.
				string current = group.siteCodes[0];
				string siteStr = "";
				// Starting nextStr as the empty string is what lets the closing step detect a
				// one-code list: the loop then never runs, nextStr stays empty and only current is
				// appended.
				string nextStr = "";

				// Visits each adjacent pair, so the bound is Count - 1 to keep i + 1 inside the
				// list. A list of n codes makes n - 1 comparisons, each with two linear IndexOf
				// searches over siteList.
				for (int i = 0; i < group.siteCodes.Count - 1; i++) {

					siteStr = group.siteCodes[i];
					nextStr = group.siteCodes[i + 1];

					// IndexOf scans siteList from the start and returns -1 for a code the list
					// doesn't hold; that -1 then enters the gap test like any other position.
					int siteNum = siteList.IndexOf(siteStr);

					// A jump of more than one position in siteList ends the open run, and a step
					// of exactly one extends it. A step of zero or less never closes a run; this
					// covers a repeated code, codes out of siteList order, or two codes both
					// missing from siteList (both -1). The output therefore reads as ranges only
					// when the group's codes follow siteList order.
					if ((siteList.IndexOf(nextStr) - siteNum) > 1) {

						// A run that began and ended at the same code is written alone, otherwise
						// as first-last. Either way, a comma and space follow because more output
						// comes after it.
						if (current == siteStr)
							formatted += (current + ", ");
						else
							formatted += (current + "-" + siteStr + ", ");

						// The code after the gap opens the next run.
						current = nextStr;

					}

				}

				// After the loop, nextStr holds the last code and the last run is still open.
				// Example with "000", "001", "002", "005", "008" (indices 0, 1, 2, 5, 7): the gap
				// after "002" writes "000-002, ", and the gap after "005" writes "005, ". Here
				// nextStr equals current "008", so the result is "000-002, 005, 008".
				if (nextStr != current) {

					// An empty nextStr means the loop never ran, so the group held exactly one
					// code, which is written alone.
					if (string.IsNullOrEmpty(nextStr))
						formatted += current;
					else
						formatted += (current + "-" + nextStr);

				} else if (nextStr == current) {

					// The last code began its own run after a gap, so it is written alone without
					// a trailing separator.
					formatted += current;

				}

			}

			// Runs are separated by ", " and joined inside by "-", with no separator after the
			// last one.
			return formatted;

		}

		/// <summary>
		/// Converts a group of histology codes to a contiguous, delimited range string
		/// </summary>
		/// <param name="group">The group of histologies to format</param>
		/// <returns>a formatted string containing the histology group values</returns>
		public static string FormatHistCodes(SiteHistGrouping group) {

			// Same run-building walk as FormatSiteCodes, but over group.histologyCodes with
			// positions taken from histList. An empty list returns the empty string, and a null
			// group or histologyCodes throws when Count is read.
			string formatted = "";

			if (group.histologyCodes.Count > 0) {

				string current = group.histologyCodes[0];
				string histStr = "";
				string nextStr = "";

				// Adjacent-pair loop; the Count - 1 bound keeps i + 1 in range. A single code
				// skips the loop, leaving nextStr empty for the closing step.
				for (int i = 0; i < group.histologyCodes.Count - 1; i++) {

					histStr = group.histologyCodes[i];
					nextStr = group.histologyCodes[i + 1];

					// A code absent from histList gets -1 here and is compared like any other
					// position.
					int histNum = histList.IndexOf(histStr);

					// Being more than one position apart in histList closes the run. A step of
					// one, zero or a negative number keeps it open, so the group's codes need to
					// follow histList order to come out as proper ranges.
					if ((histList.IndexOf(nextStr) - histNum) > 1) {

						if (current == histStr)
							formatted += (current + ", ");
						else
							formatted += (current + "-" + histStr + ", ");

						// Example "8000", "8001", "8005", "8010" (indices 0, 1, 5, 6): the jump
						// from 1 to 5 writes "8000-8001, " and opens a run at "8005" that
						// continues through "8010".
						current = nextStr;

					}

				}

				// Closes the final run. For the example above, nextStr "8010" differs from current
				// "8005", so "8005-8010" is appended and the result is "8000-8001, 8005-8010". An
				// empty nextStr marks a one-code group.
				if (nextStr != current) {

					if (string.IsNullOrEmpty(nextStr))
						formatted += current;
					else
						formatted += (current + "-" + nextStr);

				} else if (nextStr == current) {

					// The last code followed a gap and stands alone.
					formatted += current;

				}

			}

			return formatted;

		}

		/// <summary>
		/// Returns the table role paired with a data element in elementRoleMap. It returns
		/// TNMTableRole.NONE for any element without an entry, such as PRIMARY_SITE or the derived
		/// stage groups.
		/// </summary>
		public static TNMTableRole DataElementToTableRole(DataElement dataElement) {

			TNMTableRole role = TNMTableRole.NONE;

			// On a miss, TryGetValue leaves role at the enum's default value, which need not be
			// NONE, so the miss branch returns NONE explicitly.
			if (elementRoleMap.TryGetValue(dataElement, out role))
				return role;
			else
				return TNMTableRole.NONE;

		}

		/// <summary>
		/// Converts a role by reusing its integer value rather than consulting elementRoleMap. The
		/// result matches that map only where TNMTableRole and DataElement give the paired members
		/// the same numeric value, so renumbering either enum changes what this returns.
		/// </summary>
		public static DataElement TableRoleToDataElement(TNMTableRole role) {

			int roleCode = (int)role;

			// The accepted range is 0 up to the value of TNMTableRole.SSF25, inclusive. A negative
			// value or any role valued above SSF25 returns DataElement.NONE instead of being cast.
			if (roleCode < 0 || roleCode > (int)TNMTableRole.SSF25)
				return DataElement.NONE;

			// The cast does not check that the number names a defined DataElement member; it
			// relies on the value-matching rule above.
			return (DataElement)roleCode;

		}

        #endregion

        #region fields
		/// <summary>
		/// Public and mutable. The constructor assigns the populated list, and the formatters read
		/// positions from it on every call, so reordering or editing it at run time changes every
		/// range they produce.
		/// </summary>
		public static List<string> siteList = new List<string>();
		/// <summary>
		/// Same role as siteList, for histology codes and FormatHistCodes.
		/// </summary>
		public static List<string> histList = new List<string>();

		/// <summary>
		/// Private and read only through DataElementToTableRole. It must stay declared above
		/// instance so that it exists before the constructor adds to it.
		/// </summary>
		static Dictionary<DataElement, TNMTableRole> elementRoleMap = new Dictionary<DataElement, TNMTableRole>();
		/// <summary>
		/// Public, so callers can look up item numbers directly. Indexing it with an element that
		/// has no entry throws KeyNotFoundException, while TryGetValue does not.
		/// </summary>
		public static Dictionary<DataElement, int> elementNAACCRMap = new Dictionary<DataElement, int>();

		/// <summary>
		/// Static initializers run in declaration order, so this line runs after the four
		/// collections above exist, and its constructor call fills them. Moved above them, the
		/// constructor would reach elementRoleMap while it is still null, and type initialization
		/// would fail.
		/// </summary>
		private static readonly GlobalData instance = new GlobalData();

        #endregion

    }

}
