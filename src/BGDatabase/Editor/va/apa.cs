/*
 * Returns strings through a long run of parameterless static accessors, each tied to one fixed
 * index into the shared gte collection. Every accessor uses the null-coalescing operator: a
 * non-null value at its index comes back unchanged, and only a null slot leads to a call to gtf
 * with that same index followed by two further integers. Whatever gtf returns is handed back as
 * is, including null. The accessors hold no state of their own and touch nothing but gte and gtf,
 * so the shown code puts no order on their calls. Indices and the second gtf argument both rise
 * down the file. Within the unbroken runs traced below, each second argument equals the previous
 * accessor's second plus third argument, as with 208 and 209, where 5959 plus 61 is 6020.
 */
using System;

namespace va
{
    internal partial class apa
    {
        /// <summary>
        /// Index 2, the lowest read here; a null gte[2] sends 2, 62 and 26 to gtf. The sum 62 plus
        /// 26 is 88, while the next accessor, K, jumps to index 20 and 618, so these two do not
        /// chain the way directly adjacent indices do further down.
        /// </summary>
        public static string B()
        {
            return gte[2] ?? gtf(2, 62, 26);
        }

        /// <summary>
        /// This is the only accessor whose third gtf argument is 0, so 618 plus 0 leaves 618
        /// unchanged. As in every method here, the index read from gte and the first argument
        /// passed to gtf are the same number, 20.
        /// </summary>
        public static string K()
        {
            return gte[20] ?? gtf(20, 618, 0);
        }

        /// <summary>
        /// Reads index 23 and falls back to gtf(23, 680, 7). The sum 680 plus 7 is 687, exactly the
        /// second argument M passes for index 24, which makes this the first adjacent pair in the
        /// file that chains.
        /// </summary>
        public static string l()
        {
            return gte[23] ?? gtf(23, 680, 7);
        }

        /// <summary>
        /// M and m differ only in letter case and are separate methods, because C# identifiers are
        /// case sensitive, so renaming one to match the other would collide. M reads index 24, and
        /// 687 plus 9 gives 696, which is m's second argument.
        /// </summary>
        public static string M()
        {
            return gte[24] ?? gtf(24, 687, 9);
        }

        /// <summary>
        /// Reads index 25. The sum 696 plus 16 is 712, the second argument N uses at index 26.
        /// </summary>
        public static string m()
        {
            return gte[25] ?? gtf(25, 696, 16);
        }

        /// <summary>
        /// Closes the run of indices 23 to 26, whose second arguments chain through 680, 687, 696
        /// and 712. Here 712 plus 18 is 730, and the next accessor, s, resumes at index 37 with
        /// 1042.
        /// </summary>
        public static string N()
        {
            return gte[26] ?? gtf(26, 712, 18);
        }

        /// <summary>
        /// Reads index 37 with 1042 and 3; their sum, 1045, is T's second argument at index 38.
        /// </summary>
        public static string s()
        {
            return gte[37] ?? gtf(37, 1042, 3);
        }

        /// <summary>
        /// Reads index 38, where 1045 plus 6 is 1051. U skips index 39 and uses 1082, so the sum
        /// carries over only between directly adjacent indices.
        /// </summary>
        public static string T()
        {
            return gte[38] ?? gtf(38, 1045, 6);
        }

        /// <summary>
        /// One of several calls whose third argument is 1. The sum 1082 plus 1 is 1083, which is
        /// u's second argument at index 41, and U and u again differ only by case.
        /// </summary>
        public static string U()
        {
            return gte[40] ?? gtf(40, 1082, 1);
        }

        /// <summary>
        /// Reads index 41 with third argument 3. The next accessor is aa at index 53, so the 1086
        /// this sum yields does not appear as a later second argument.
        /// </summary>
        public static string u()
        {
            return gte[41] ?? gtf(41, 1083, 3);
        }

        /// <summary>
        /// Reads index 53 with 1429 and 3. When gte[53] already holds a string, the gtf call is
        /// never evaluated, because ?? evaluates its right operand only when the left operand is
        /// null.
        /// </summary>
        public static string aa()
        {
            return gte[53] ?? gtf(53, 1429, 3);
        }

        /// <summary>
        /// aK reads index 72 and aL reads index 74. The sum 1993 plus 6 is 1999 rather than aL's
        /// 2030, so the skipped index 73 also shows up as a gap in the second arguments.
        /// </summary>
        public static string aK()
        {
            return gte[72] ?? gtf(72, 1993, 6);
        }

        public static string aL()
        {
            return gte[74] ?? gtf(74, 2030, 4);
        }

        public static string ap()
        {
            return gte[83] ?? gtf(83, 2284, 16);
        }

        /// <summary>
        /// Reads index 96 with third argument 57, well above most of its neighbours, which use
        /// single-digit or low-teen values.
        /// </summary>
        public static string aW()
        {
            return gte[96] ?? gtf(96, 2674, 57);
        }

        public static string ax()
        {
            return gte[99] ?? gtf(99, 2793, 6);
        }

        /// <summary>
        /// Reads index 102 with third argument 72, the largest of any accessor before the bX run at
        /// index 202.
        /// </summary>
        public static string aZ()
        {
            return gte[102] ?? gtf(102, 2861, 72);
        }

        /// <summary>
        /// Reads index 112 and passes 3214 and 9 to gtf; the sum, 3223, is not the second argument
        /// of the next accessor, Bh at index 119.
        /// </summary>
        public static string BE()
        {
            return gte[112] ?? gtf(112, 3214, 9);
        }

        /// <summary>
        /// Reads index 119 with third argument 1, so the second and third arguments add up to 3411.
        /// </summary>
        public static string Bh()
        {
            return gte[119] ?? gtf(119, 3410, 1);
        }

        /// <summary>
        /// BZ reads index 154, while bZ further down reads 206. They are separate methods whose
        /// names differ only in case, so a case-insensitive search finds both, and editing the
        /// wrong one changes a different slot.
        /// </summary>
        public static string BZ()
        {
            return gte[154] ?? gtf(154, 4470, 9);
        }

        /// <summary>
        /// Reads index 162. The sum 4697 plus 3 is 4700, the second argument bd uses at index 163.
        /// </summary>
        public static string bD()
        {
            return gte[162] ?? gtf(162, 4697, 3);
        }

        public static string bd()
        {
            return gte[163] ?? gtf(163, 4700, 5);
        }

        public static string bH()
        {
            return gte[170] ?? gtf(170, 4892, 6);
        }

        public static string bJ()
        {
            return gte[174] ?? gtf(174, 4992, 6);
        }

        /// <summary>
        /// Reads index 183, and 5247 plus 21 is 5268, matching bO at index 184.
        /// </summary>
        public static string bn()
        {
            return gte[183] ?? gtf(183, 5247, 21);
        }

        public static string bO()
        {
            return gte[184] ?? gtf(184, 5268, 12);
        }

        public static string bQ()
        {
            return gte[188] ?? gtf(188, 5374, 4);
        }

        /// <summary>
        /// Starts an unbroken run from index 202 to 220 in which each accessor's second argument
        /// equals the previous one's second plus third argument. The first step is 5783 plus 30,
        /// which gives bx's 5813.
        /// </summary>
        public static string bX()
        {
            return gte[202] ?? gtf(202, 5783, 30);
        }

        /// <summary>
        /// Reads index 203, and 5813 plus 48 is 5861, the second argument bY uses at index 204.
        /// </summary>
        public static string bx()
        {
            return gte[203] ?? gtf(203, 5813, 48);
        }

        public static string bY()
        {
            return gte[204] ?? gtf(204, 5861, 28);
        }

        public static string by()
        {
            return gte[205] ?? gtf(205, 5889, 23);
        }

        /// <summary>
        /// Reads index 206, which is separate from BZ at 154. The sum 5912 plus 29 is 5941, the
        /// second argument for bz.
        /// </summary>
        public static string bZ()
        {
            return gte[206] ?? gtf(206, 5912, 29);
        }

        public static string bz()
        {
            return gte[207] ?? gtf(207, 5941, 18);
        }

        /// <summary>
        /// Reads index 208; when gte[208] is null, this returns gtf(208, 5959, 61). The sum 5959
        /// plus 61 is 6020, the second argument Ca uses.
        /// </summary>
        public static string CA()
        {
            return gte[208] ?? gtf(208, 5959, 61);
        }

        public static string Ca()
        {
            return gte[209] ?? gtf(209, 6020, 18);
        }

        public static string CB()
        {
            return gte[210] ?? gtf(210, 6038, 13);
        }

        public static string Cb()
        {
            return gte[211] ?? gtf(211, 6051, 29);
        }

        public static string CC()
        {
            return gte[212] ?? gtf(212, 6080, 29);
        }

        public static string Cc()
        {
            return gte[213] ?? gtf(213, 6109, 25);
        }

        public static string CD()
        {
            return gte[214] ?? gtf(214, 6134, 16);
        }

        /// <summary>
        /// Its third argument, 67, is the largest in the run from 202 to 220. The sum 6150 plus 67
        /// gives 6217 for CE.
        /// </summary>
        public static string Cd()
        {
            return gte[215] ?? gtf(215, 6150, 67);
        }

        public static string CE()
        {
            return gte[216] ?? gtf(216, 6217, 21);
        }

        public static string Ce()
        {
            return gte[217] ?? gtf(217, 6238, 48);
        }

        public static string CF()
        {
            return gte[218] ?? gtf(218, 6286, 10);
        }

        public static string Cf()
        {
            return gte[219] ?? gtf(219, 6296, 57);
        }

        /// <summary>
        /// Closes the run from 202 to 220, where 6353 plus 6 is 6359. The next accessor, CK at
        /// index 228, starts at 6577 instead.
        /// </summary>
        public static string CG()
        {
            return gte[220] ?? gtf(220, 6353, 6);
        }

        /// <summary>
        /// Reads index 228 with 6577 and 10, giving a sum of 6587. The next accessor reads index
        /// 244, so nothing here chains from it.
        /// </summary>
        public static string CK()
        {
            return gte[228] ?? gtf(228, 6577, 10);
        }

        public static string CS()
        {
            return gte[244] ?? gtf(244, 7054, 17);
        }

        /// <summary>
        /// Reads index 250 with third argument 5. The gap to Cy at index 257 means 7227 plus 5,
        /// which is 7232, is not reused.
        /// </summary>
        public static string CV()
        {
            return gte[250] ?? gtf(250, 7227, 5);
        }

        /// <summary>
        /// Opens a short run from index 257 to 261. Here 7419 plus 13 is 7432 for CZ, after which
        /// the run continues through 7439, 7449 and 7451.
        /// </summary>
        public static string Cy()
        {
            return gte[257] ?? gtf(257, 7419, 13);
        }

        public static string CZ()
        {
            return gte[258] ?? gtf(258, 7432, 7);
        }

        public static string Cz()
        {
            return gte[259] ?? gtf(259, 7439, 10);
        }

        /// <summary>
        /// Reads index 260 with third argument 2. The sum 7449 plus 2 is 7451, which is ca's second
        /// argument.
        /// </summary>
        public static string cA()
        {
            return gte[260] ?? gtf(260, 7449, 2);
        }

        public static string ca()
        {
            return gte[261] ?? gtf(261, 7451, 5);
        }

        /// <summary>
        /// Reads index 264, and 7519 plus 6 is 7525. The next accessor, cL, jumps to index 282 and
        /// 8054.
        /// </summary>
        public static string cC()
        {
            return gte[264] ?? gtf(264, 7519, 6);
        }

        /// <summary>
        /// Reads index 282, where 8054 plus 21 is 8075. cM skips index 283 and starts at 8107.
        /// </summary>
        public static string cL()
        {
            return gte[282] ?? gtf(282, 8054, 21);
        }

        /// <summary>
        /// Reads index 284 with third argument 1. The next accessor, cN, is at index 286, so 8107
        /// plus 1, which is 8108, does not reach its 8139.
        /// </summary>
        public static string cM()
        {
            return gte[284] ?? gtf(284, 8107, 1);
        }

        /// <summary>
        /// Reads index 286, and 8139 plus 13 is 8152. The next accessor, co at index 289, begins at
        /// 8214.
        /// </summary>
        public static string cN()
        {
            return gte[286] ?? gtf(286, 8139, 13);
        }

        /// <summary>
        /// Begins the run from index 289 to 305, in which each second argument is the previous
        /// second plus third argument. Here 8214 plus 2 is 8216, the second argument for cP.
        /// </summary>
        public static string co()
        {
            return gte[289] ?? gtf(289, 8214, 2);
        }

        public static string cP()
        {
            return gte[290] ?? gtf(290, 8216, 34);
        }

        public static string cp()
        {
            return gte[291] ?? gtf(291, 8250, 25);
        }

        public static string cQ()
        {
            return gte[292] ?? gtf(292, 8275, 11);
        }

        public static string cq()
        {
            return gte[293] ?? gtf(293, 8286, 17);
        }

        public static string cR()
        {
            return gte[294] ?? gtf(294, 8303, 7);
        }

        public static string cr()
        {
            return gte[295] ?? gtf(295, 8310, 14);
        }

        public static string cS()
        {
            return gte[296] ?? gtf(296, 8324, 2);
        }

        public static string cs()
        {
            return gte[297] ?? gtf(297, 8326, 8);
        }

        /// <summary>
        /// Reads index 298 with third argument 99, the largest in its run. The sum 8334 plus 99 is
        /// 8433, which is ct's second argument.
        /// </summary>
        public static string cT()
        {
            return gte[298] ?? gtf(298, 8334, 99);
        }

        public static string ct()
        {
            return gte[299] ?? gtf(299, 8433, 83);
        }

        public static string cU()
        {
            return gte[300] ?? gtf(300, 8516, 8);
        }

        public static string cu()
        {
            return gte[301] ?? gtf(301, 8524, 2);
        }

        public static string cV()
        {
            return gte[302] ?? gtf(302, 8526, 15);
        }

        public static string cv()
        {
            return gte[303] ?? gtf(303, 8541, 6);
        }

        public static string cW()
        {
            return gte[304] ?? gtf(304, 8547, 18);
        }

        /// <summary>
        /// Ends the run from 289 to 305 at 8565 plus 7, which is 8572. DH resumes at index 326 with
        /// 9195.
        /// </summary>
        public static string cw()
        {
            return gte[305] ?? gtf(305, 8565, 7);
        }

        /// <summary>
        /// Opens an unbroken run from index 326 to 348 in which pairs such as DH and Dh take
        /// consecutive indices. Here 9195 plus 6 gives Dh's 9201.
        /// </summary>
        public static string DH()
        {
            return gte[326] ?? gtf(326, 9195, 6);
        }

        public static string Dh()
        {
            return gte[327] ?? gtf(327, 9201, 8);
        }

        public static string DI()
        {
            return gte[328] ?? gtf(328, 9209, 8);
        }

        public static string Di()
        {
            return gte[329] ?? gtf(329, 9217, 7);
        }

        public static string DJ()
        {
            return gte[330] ?? gtf(330, 9224, 4);
        }

        public static string Dj()
        {
            return gte[331] ?? gtf(331, 9228, 7);
        }

        public static string DK()
        {
            return gte[332] ?? gtf(332, 9235, 13);
        }

        public static string Dk()
        {
            return gte[333] ?? gtf(333, 9248, 5);
        }

        public static string DL()
        {
            return gte[334] ?? gtf(334, 9253, 8);
        }

        public static string Dl()
        {
            return gte[335] ?? gtf(335, 9261, 5);
        }

        public static string DM()
        {
            return gte[336] ?? gtf(336, 9266, 8);
        }

        public static string Dm()
        {
            return gte[337] ?? gtf(337, 9274, 4);
        }

        public static string DN()
        {
            return gte[338] ?? gtf(338, 9278, 5);
        }

        public static string Dn()
        {
            return gte[339] ?? gtf(339, 9283, 6);
        }

        public static string DO()
        {
            return gte[340] ?? gtf(340, 9289, 6);
        }

        public static string Do()
        {
            return gte[341] ?? gtf(341, 9295, 6);
        }

        public static string DP()
        {
            return gte[342] ?? gtf(342, 9301, 15);
        }

        public static string Dp()
        {
            return gte[343] ?? gtf(343, 9316, 16);
        }

        /// <summary>
        /// Reads index 344. The sum 9332 plus 17 is 9349 for Dq, one step in the chain from 326 to
        /// 348.
        /// </summary>
        public static string DQ()
        {
            return gte[344] ?? gtf(344, 9332, 17);
        }

        public static string Dq()
        {
            return gte[345] ?? gtf(345, 9349, 16);
        }

        public static string DR()
        {
            return gte[346] ?? gtf(346, 9365, 17);
        }

        public static string Dr()
        {
            return gte[347] ?? gtf(347, 9382, 15);
        }

        /// <summary>
        /// Reads index 348 and has no lowercase partner here. The sum 9397 plus 4 is 9401, while DT
        /// skips to index 350 and 9433.
        /// </summary>
        public static string DS()
        {
            return gte[348] ?? gtf(348, 9397, 4);
        }

        /// <summary>
        /// Reads index 350, and 9433 plus 3 is 9436, the second argument Dt uses at index 351.
        /// </summary>
        public static string DT()
        {
            return gte[350] ?? gtf(350, 9433, 3);
        }

        public static string Dt()
        {
            return gte[351] ?? gtf(351, 9436, 6);
        }

        public static string DU()
        {
            return gte[352] ?? gtf(352, 9442, 6);
        }

        /// <summary>
        /// Reads index 353 with third argument 36. The sum 9448 plus 36 gives DV's 9484.
        /// </summary>
        public static string Du()
        {
            return gte[353] ?? gtf(353, 9448, 36);
        }

        public static string DV()
        {
            return gte[354] ?? gtf(354, 9484, 18);
        }

        /// <summary>
        /// From index 364 on, the accessors take every index without a gap up to gz at 727. Here
        /// 9782 plus 65 is 9847, which is da's second argument.
        /// </summary>
        public static string dA()
        {
            return gte[364] ?? gtf(364, 9782, 65);
        }

        public static string da()
        {
            return gte[365] ?? gtf(365, 9847, 4);
        }

        /// <summary>
        /// Reads index 366, and 9851 plus 4 is 9855 for db at index 367.
        /// </summary>
        public static string dB()
        {
            return gte[366] ?? gtf(366, 9851, 4);
        }

        public static string db()
        {
            return gte[367] ?? gtf(367, 9855, 18);
        }

        public static string dC()
        {
            return gte[368] ?? gtf(368, 9873, 21);
        }

        public static string dc()
        {
            return gte[369] ?? gtf(369, 9894, 7);
        }

        public static string dD()
        {
            return gte[370] ?? gtf(370, 9901, 9);
        }

        public static string dd()
        {
            return gte[371] ?? gtf(371, 9910, 19);
        }

        public static string dE()
        {
            return gte[372] ?? gtf(372, 9929, 33);
        }

        public static string de()
        {
            return gte[373] ?? gtf(373, 9962, 36);
        }

        public static string dF()
        {
            return gte[374] ?? gtf(374, 9998, 6);
        }

        public static string df()
        {
            return gte[375] ?? gtf(375, 10004, 13);
        }

        public static string dG()
        {
            return gte[376] ?? gtf(376, 10017, 9);
        }

        public static string dg()
        {
            return gte[377] ?? gtf(377, 10026, 11);
        }

        public static string dH()
        {
            return gte[378] ?? gtf(378, 10037, 13);
        }

        public static string dh()
        {
            return gte[379] ?? gtf(379, 10050, 4);
        }

        public static string dI()
        {
            return gte[380] ?? gtf(380, 10054, 6);
        }

        public static string di()
        {
            return gte[381] ?? gtf(381, 10060, 22);
        }

        public static string dJ()
        {
            return gte[382] ?? gtf(382, 10082, 10);
        }

        public static string dj()
        {
            return gte[383] ?? gtf(383, 10092, 8);
        }

        public static string dK()
        {
            return gte[384] ?? gtf(384, 10100, 6);
        }

        public static string dk()
        {
            return gte[385] ?? gtf(385, 10106, 11);
        }

        public static string dL()
        {
            return gte[386] ?? gtf(386, 10117, 26);
        }

        public static string dl()
        {
            return gte[387] ?? gtf(387, 10143, 26);
        }

        /// <summary>
        /// Reads index 388 with third argument 60. The sum 10169 plus 60 is 10229, the second
        /// argument dm uses.
        /// </summary>
        public static string dM()
        {
            return gte[388] ?? gtf(388, 10169, 60);
        }

        public static string dm()
        {
            return gte[389] ?? gtf(389, 10229, 41);
        }

        public static string dN()
        {
            return gte[390] ?? gtf(390, 10270, 30);
        }

        public static string dn()
        {
            return gte[391] ?? gtf(391, 10300, 37);
        }

        public static string dO()
        {
            return gte[392] ?? gtf(392, 10337, 14);
        }

        public static string @do()
        {
            return gte[393] ?? gtf(393, 10351, 8);
        }

        public static string dP()
        {
            return gte[394] ?? gtf(394, 10359, 5);
        }

        public static string dp()
        {
            return gte[395] ?? gtf(395, 10364, 7);
        }

        public static string dQ()
        {
            return gte[396] ?? gtf(396, 10371, 9);
        }

        public static string dq()
        {
            return gte[397] ?? gtf(397, 10380, 22);
        }

        public static string dR()
        {
            return gte[398] ?? gtf(398, 10402, 16);
        }

        public static string dr()
        {
            return gte[399] ?? gtf(399, 10418, 6);
        }

        public static string dS()
        {
            return gte[400] ?? gtf(400, 10424, 4);
        }

        public static string ds()
        {
            return gte[401] ?? gtf(401, 10428, 17);
        }

        public static string dT()
        {
            return gte[402] ?? gtf(402, 10445, 7);
        }

        /// <summary>
        /// Its third argument, 103, is the first above 100 in the file. The sum 10452 plus 103 is
        /// 10555, dU's second argument at index 404.
        /// </summary>
        public static string dt()
        {
            return gte[403] ?? gtf(403, 10452, 103);
        }

        /// <summary>
        /// Reads index 404, and 10555 plus 81 is 10636 for du.
        /// </summary>
        public static string dU()
        {
            return gte[404] ?? gtf(404, 10555, 81);
        }

        public static string du()
        {
            return gte[405] ?? gtf(405, 10636, 16);
        }

        public static string dV()
        {
            return gte[406] ?? gtf(406, 10652, 56);
        }

        public static string dv()
        {
            return gte[407] ?? gtf(407, 10708, 17);
        }

        public static string dW()
        {
            return gte[408] ?? gtf(408, 10725, 47);
        }

        public static string dw()
        {
            return gte[409] ?? gtf(409, 10772, 15);
        }

        public static string dX()
        {
            return gte[410] ?? gtf(410, 10787, 19);
        }

        public static string dx()
        {
            return gte[411] ?? gtf(411, 10806, 47);
        }

        /// <summary>
        /// Reads index 412, where 10853 plus 46 gives 10899, the second argument dy uses at index
        /// 413.
        /// </summary>
        public static string dY()
        {
            return gte[412] ?? gtf(412, 10853, 46);
        }

        public static string dy()
        {
            return gte[413] ?? gtf(413, 10899, 23);
        }

        public static string dZ()
        {
            return gte[414] ?? gtf(414, 10922, 20);
        }

        public static string dz()
        {
            return gte[415] ?? gtf(415, 10942, 6);
        }

        public static string EA()
        {
            return gte[416] ?? gtf(416, 10948, 11);
        }

        public static string Ea()
        {
            return gte[417] ?? gtf(417, 10959, 4);
        }

        public static string EB()
        {
            return gte[418] ?? gtf(418, 10963, 19);
        }

        public static string Eb()
        {
            return gte[419] ?? gtf(419, 10982, 18);
        }

        public static string EC()
        {
            return gte[420] ?? gtf(420, 11000, 5);
        }

        public static string Ec()
        {
            return gte[421] ?? gtf(421, 11005, 16);
        }

        /// <summary>
        /// Reads index 422, and 11021 plus 54 is 11075 for Ed.
        /// </summary>
        public static string ED()
        {
            return gte[422] ?? gtf(422, 11021, 54);
        }

        public static string Ed()
        {
            return gte[423] ?? gtf(423, 11075, 44);
        }

        public static string EE()
        {
            return gte[424] ?? gtf(424, 11119, 52);
        }

        public static string Ee()
        {
            return gte[425] ?? gtf(425, 11171, 14);
        }

        public static string EF()
        {
            return gte[426] ?? gtf(426, 11185, 72);
        }

        public static string Ef()
        {
            return gte[427] ?? gtf(427, 11257, 23);
        }

        /// <summary>
        /// Reads index 428 with third argument 89. The sum 11280 plus 89 gives 11369, which Eg uses
        /// at index 429.
        /// </summary>
        public static string EG()
        {
            return gte[428] ?? gtf(428, 11280, 89);
        }

        public static string Eg()
        {
            return gte[429] ?? gtf(429, 11369, 8);
        }

        public static string EH()
        {
            return gte[430] ?? gtf(430, 11377, 4);
        }

        /// <summary>
        /// Reads index 431 with third argument 2. The sum 11381 plus 2 is 11383 for EI.
        /// </summary>
        public static string Eh()
        {
            return gte[431] ?? gtf(431, 11381, 2);
        }

        public static string EI()
        {
            return gte[432] ?? gtf(432, 11383, 17);
        }

        public static string Ei()
        {
            return gte[433] ?? gtf(433, 11400, 18);
        }

        public static string EJ()
        {
            return gte[434] ?? gtf(434, 11418, 26);
        }

        public static string Ej()
        {
            return gte[435] ?? gtf(435, 11444, 24);
        }

        public static string EK()
        {
            return gte[436] ?? gtf(436, 11468, 32);
        }

        public static string Ek()
        {
            return gte[437] ?? gtf(437, 11500, 32);
        }

        public static string EL()
        {
            return gte[438] ?? gtf(438, 11532, 18);
        }

        public static string El()
        {
            return gte[439] ?? gtf(439, 11550, 32);
        }

        public static string EM()
        {
            return gte[440] ?? gtf(440, 11582, 5);
        }

        public static string Em()
        {
            return gte[441] ?? gtf(441, 11587, 2);
        }

        /// <summary>
        /// Reads index 442, and 11589 plus 61 is 11650, the second argument En uses.
        /// </summary>
        public static string EN()
        {
            return gte[442] ?? gtf(442, 11589, 61);
        }

        public static string En()
        {
            return gte[443] ?? gtf(443, 11650, 21);
        }

        public static string EO()
        {
            return gte[444] ?? gtf(444, 11671, 49);
        }

        public static string Eo()
        {
            return gte[445] ?? gtf(445, 11720, 21);
        }

        public static string EP()
        {
            return gte[446] ?? gtf(446, 11741, 21);
        }

        public static string Ep()
        {
            return gte[447] ?? gtf(447, 11762, 7);
        }

        public static string EQ()
        {
            return gte[448] ?? gtf(448, 11769, 4);
        }

        public static string Eq()
        {
            return gte[449] ?? gtf(449, 11773, 49);
        }

        public static string ER()
        {
            return gte[450] ?? gtf(450, 11822, 10);
        }

        public static string Er()
        {
            return gte[451] ?? gtf(451, 11832, 7);
        }

        /// <summary>
        /// Reads index 452 with third argument 82. The sum 11839 plus 82 is 11921 for Es.
        /// </summary>
        public static string ES()
        {
            return gte[452] ?? gtf(452, 11839, 82);
        }

        public static string Es()
        {
            return gte[453] ?? gtf(453, 11921, 36);
        }

        public static string ET()
        {
            return gte[454] ?? gtf(454, 11957, 79);
        }

        /// <summary>
        /// Reads index 455 with third argument 104. The sum 12036 plus 104 is 12140 for EU at index
        /// 456.
        /// </summary>
        public static string Et()
        {
            return gte[455] ?? gtf(455, 12036, 104);
        }

        public static string EU()
        {
            return gte[456] ?? gtf(456, 12140, 29);
        }

        public static string Eu()
        {
            return gte[457] ?? gtf(457, 12169, 25);
        }

        public static string EV()
        {
            return gte[458] ?? gtf(458, 12194, 63);
        }

        public static string Ev()
        {
            return gte[459] ?? gtf(459, 12257, 70);
        }

        public static string EW()
        {
            return gte[460] ?? gtf(460, 12327, 32);
        }

        public static string Ew()
        {
            return gte[461] ?? gtf(461, 12359, 33);
        }

        public static string EX()
        {
            return gte[462] ?? gtf(462, 12392, 35);
        }

        public static string Ex()
        {
            return gte[463] ?? gtf(463, 12427, 33);
        }

        public static string EY()
        {
            return gte[464] ?? gtf(464, 12460, 35);
        }

        public static string Ey()
        {
            return gte[465] ?? gtf(465, 12495, 42);
        }

        public static string EZ()
        {
            return gte[466] ?? gtf(466, 12537, 38);
        }

        /// <summary>
        /// Reads index 467, the last uppercase E name. The sum 12575 plus 37 is 12612, where eA
        /// starts at index 468, so the chain crosses from E names to e names.
        /// </summary>
        public static string Ez()
        {
            return gte[467] ?? gtf(467, 12575, 37);
        }

        public static string eA()
        {
            return gte[468] ?? gtf(468, 12612, 42);
        }

        public static string ea()
        {
            return gte[469] ?? gtf(469, 12654, 39);
        }

        public static string eB()
        {
            return gte[470] ?? gtf(470, 12693, 45);
        }

        public static string eb()
        {
            return gte[471] ?? gtf(471, 12738, 36);
        }

        public static string eC()
        {
            return gte[472] ?? gtf(472, 12774, 37);
        }

        public static string ec()
        {
            return gte[473] ?? gtf(473, 12811, 38);
        }

        public static string eD()
        {
            return gte[474] ?? gtf(474, 12849, 39);
        }

        public static string ed()
        {
            return gte[475] ?? gtf(475, 12888, 35);
        }

        public static string eE()
        {
            return gte[476] ?? gtf(476, 12923, 37);
        }

        public static string ee()
        {
            return gte[477] ?? gtf(477, 12960, 32);
        }

        public static string eF()
        {
            return gte[478] ?? gtf(478, 12992, 17);
        }

        public static string ef()
        {
            return gte[479] ?? gtf(479, 13009, 16);
        }

        public static string eG()
        {
            return gte[480] ?? gtf(480, 13025, 15);
        }

        public static string eg()
        {
            return gte[481] ?? gtf(481, 13040, 15);
        }

        public static string eH()
        {
            return gte[482] ?? gtf(482, 13055, 16);
        }

        public static string eh()
        {
            return gte[483] ?? gtf(483, 13071, 44);
        }

        /// <summary>
        /// Reads index 484, and 13115 plus 12 is 13127 for ei.
        /// </summary>
        public static string eI()
        {
            return gte[484] ?? gtf(484, 13115, 12);
        }

        public static string ei()
        {
            return gte[485] ?? gtf(485, 13127, 15);
        }

        public static string eJ()
        {
            return gte[486] ?? gtf(486, 13142, 41);
        }

        public static string ej()
        {
            return gte[487] ?? gtf(487, 13183, 28);
        }

        public static string eK()
        {
            return gte[488] ?? gtf(488, 13211, 41);
        }

        public static string ek()
        {
            return gte[489] ?? gtf(489, 13252, 41);
        }

        public static string eL()
        {
            return gte[490] ?? gtf(490, 13293, 38);
        }

        public static string el()
        {
            return gte[491] ?? gtf(491, 13331, 41);
        }

        public static string eM()
        {
            return gte[492] ?? gtf(492, 13372, 40);
        }

        public static string em()
        {
            return gte[493] ?? gtf(493, 13412, 42);
        }

        public static string eN()
        {
            return gte[494] ?? gtf(494, 13454, 33);
        }

        public static string en()
        {
            return gte[495] ?? gtf(495, 13487, 13);
        }

        public static string eO()
        {
            return gte[496] ?? gtf(496, 13500, 29);
        }

        public static string eo()
        {
            return gte[497] ?? gtf(497, 13529, 10);
        }

        public static string eP()
        {
            return gte[498] ?? gtf(498, 13539, 14);
        }

        public static string ep()
        {
            return gte[499] ?? gtf(499, 13553, 13);
        }

        /// <summary>
        /// Indices 500 to 515 pass third arguments of only 9 or 10. For example, 13566 plus 10 here
        /// is 13576 for eq.
        /// </summary>
        public static string eQ()
        {
            return gte[500] ?? gtf(500, 13566, 10);
        }

        public static string eq()
        {
            return gte[501] ?? gtf(501, 13576, 9);
        }

        public static string eR()
        {
            return gte[502] ?? gtf(502, 13585, 10);
        }

        public static string er()
        {
            return gte[503] ?? gtf(503, 13595, 10);
        }

        public static string eS()
        {
            return gte[504] ?? gtf(504, 13605, 9);
        }

        public static string es()
        {
            return gte[505] ?? gtf(505, 13614, 9);
        }

        public static string eT()
        {
            return gte[506] ?? gtf(506, 13623, 9);
        }

        public static string et()
        {
            return gte[507] ?? gtf(507, 13632, 9);
        }

        public static string eU()
        {
            return gte[508] ?? gtf(508, 13641, 9);
        }

        public static string eu()
        {
            return gte[509] ?? gtf(509, 13650, 9);
        }

        public static string eV()
        {
            return gte[510] ?? gtf(510, 13659, 10);
        }

        public static string ev()
        {
            return gte[511] ?? gtf(511, 13669, 9);
        }

        public static string eW()
        {
            return gte[512] ?? gtf(512, 13678, 9);
        }

        public static string ew()
        {
            return gte[513] ?? gtf(513, 13687, 9);
        }

        public static string eX()
        {
            return gte[514] ?? gtf(514, 13696, 10);
        }

        public static string ex()
        {
            return gte[515] ?? gtf(515, 13706, 10);
        }

        public static string eY()
        {
            return gte[516] ?? gtf(516, 13716, 3);
        }

        /// <summary>
        /// Reads index 517, and 13719 plus 12 gives 13731, the second argument eZ uses.
        /// </summary>
        public static string ey()
        {
            return gte[517] ?? gtf(517, 13719, 12);
        }

        public static string eZ()
        {
            return gte[518] ?? gtf(518, 13731, 6);
        }

        /// <summary>
        /// Reads index 519, and 13737 plus 15 is 13752, the second argument of FA at index 520,
        /// which links the e and F blocks.
        /// </summary>
        public static string ez()
        {
            return gte[519] ?? gtf(519, 13737, 15);
        }

        public static string FA()
        {
            return gte[520] ?? gtf(520, 13752, 11);
        }

        public static string Fa()
        {
            return gte[521] ?? gtf(521, 13763, 5);
        }

        /// <summary>
        /// Reads index 522 with third argument 82. The sum 13768 plus 82 is 13850 for Fb.
        /// </summary>
        public static string FB()
        {
            return gte[522] ?? gtf(522, 13768, 82);
        }

        public static string Fb()
        {
            return gte[523] ?? gtf(523, 13850, 10);
        }

        public static string FC()
        {
            return gte[524] ?? gtf(524, 13860, 8);
        }

        /// <summary>
        /// Reads index 525 with third argument 95. The sum 13868 plus 95 is 13963 for FD.
        /// </summary>
        public static string Fc()
        {
            return gte[525] ?? gtf(525, 13868, 95);
        }

        public static string FD()
        {
            return gte[526] ?? gtf(526, 13963, 73);
        }

        public static string Fd()
        {
            return gte[527] ?? gtf(527, 14036, 21);
        }

        public static string FE()
        {
            return gte[528] ?? gtf(528, 14057, 6);
        }

        public static string Fe()
        {
            return gte[529] ?? gtf(529, 14063, 7);
        }

        public static string FF()
        {
            return gte[530] ?? gtf(530, 14070, 15);
        }

        public static string Ff()
        {
            return gte[531] ?? gtf(531, 14085, 48);
        }

        public static string FG()
        {
            return gte[532] ?? gtf(532, 14133, 4);
        }

        /// <summary>
        /// Reads index 533 with third argument 2. The sum 14137 plus 2 gives 14139 for FH.
        /// </summary>
        public static string Fg()
        {
            return gte[533] ?? gtf(533, 14137, 2);
        }

        public static string FH()
        {
            return gte[534] ?? gtf(534, 14139, 8);
        }

        public static string Fh()
        {
            return gte[535] ?? gtf(535, 14147, 3);
        }

        public static string FI()
        {
            return gte[536] ?? gtf(536, 14150, 3);
        }

        public static string Fi()
        {
            return gte[537] ?? gtf(537, 14153, 9);
        }

        public static string FJ()
        {
            return gte[538] ?? gtf(538, 14162, 3);
        }

        public static string Fj()
        {
            return gte[539] ?? gtf(539, 14165, 38);
        }

        public static string FK()
        {
            return gte[540] ?? gtf(540, 14203, 20);
        }

        public static string Fk()
        {
            return gte[541] ?? gtf(541, 14223, 15);
        }

        public static string FL()
        {
            return gte[542] ?? gtf(542, 14238, 8);
        }

        public static string Fl()
        {
            return gte[543] ?? gtf(543, 14246, 6);
        }

        public static string FM()
        {
            return gte[544] ?? gtf(544, 14252, 6);
        }

        public static string Fm()
        {
            return gte[545] ?? gtf(545, 14258, 12);
        }

        /// <summary>
        /// Reads index 546, and 14270 plus 24 is 14294, the second argument Fn uses.
        /// </summary>
        public static string FN()
        {
            return gte[546] ?? gtf(546, 14270, 24);
        }

        public static string Fn()
        {
            return gte[547] ?? gtf(547, 14294, 56);
        }

        public static string FO()
        {
            return gte[548] ?? gtf(548, 14350, 15);
        }

        public static string Fo()
        {
            return gte[549] ?? gtf(549, 14365, 47);
        }

        public static string FP()
        {
            return gte[550] ?? gtf(550, 14412, 39);
        }

        public static string Fp()
        {
            return gte[551] ?? gtf(551, 14451, 6);
        }

        public static string FQ()
        {
            return gte[552] ?? gtf(552, 14457, 50);
        }

        public static string Fq()
        {
            return gte[553] ?? gtf(553, 14507, 9);
        }

        public static string FR()
        {
            return gte[554] ?? gtf(554, 14516, 7);
        }

        public static string Fr()
        {
            return gte[555] ?? gtf(555, 14523, 50);
        }

        public static string FS()
        {
            return gte[556] ?? gtf(556, 14573, 62);
        }

        public static string Fs()
        {
            return gte[557] ?? gtf(557, 14635, 34);
        }

        public static string FT()
        {
            return gte[558] ?? gtf(558, 14669, 16);
        }

        public static string Ft()
        {
            return gte[559] ?? gtf(559, 14685, 18);
        }

        public static string FU()
        {
            return gte[560] ?? gtf(560, 14703, 26);
        }

        public static string Fu()
        {
            return gte[561] ?? gtf(561, 14729, 56);
        }

        public static string FV()
        {
            return gte[562] ?? gtf(562, 14785, 55);
        }

        public static string Fv()
        {
            return gte[563] ?? gtf(563, 14840, 52);
        }

        public static string FW()
        {
            return gte[564] ?? gtf(564, 14892, 51);
        }

        public static string Fw()
        {
            return gte[565] ?? gtf(565, 14943, 24);
        }

        public static string FX()
        {
            return gte[566] ?? gtf(566, 14967, 52);
        }

        public static string Fx()
        {
            return gte[567] ?? gtf(567, 15019, 5);
        }

        public static string FY()
        {
            return gte[568] ?? gtf(568, 15024, 57);
        }

        public static string Fy()
        {
            return gte[569] ?? gtf(569, 15081, 54);
        }

        public static string FZ()
        {
            return gte[570] ?? gtf(570, 15135, 60);
        }

        /// <summary>
        /// Reads index 571, the last uppercase F name. The sum 15195 plus 14 is 15209, which is
        /// fA's second argument.
        /// </summary>
        public static string Fz()
        {
            return gte[571] ?? gtf(571, 15195, 14);
        }

        public static string fA()
        {
            return gte[572] ?? gtf(572, 15209, 10);
        }

        public static string fa()
        {
            return gte[573] ?? gtf(573, 15219, 32);
        }

        public static string fB()
        {
            return gte[574] ?? gtf(574, 15251, 34);
        }

        public static string fb()
        {
            return gte[575] ?? gtf(575, 15285, 23);
        }

        public static string fC()
        {
            return gte[576] ?? gtf(576, 15308, 18);
        }

        /// <summary>
        /// Reads index 577 with third argument 2. The sum 15326 plus 2 is 15328 for fD.
        /// </summary>
        public static string fc()
        {
            return gte[577] ?? gtf(577, 15326, 2);
        }

        public static string fD()
        {
            return gte[578] ?? gtf(578, 15328, 12);
        }

        public static string fd()
        {
            return gte[579] ?? gtf(579, 15340, 16);
        }

        public static string fE()
        {
            return gte[580] ?? gtf(580, 15356, 42);
        }

        public static string fe()
        {
            return gte[581] ?? gtf(581, 15398, 8);
        }

        /// <summary>
        /// Reads index 582 with third argument 71. The sum 15406 plus 71 gives 15477 for ff.
        /// </summary>
        public static string fF()
        {
            return gte[582] ?? gtf(582, 15406, 71);
        }

        public static string ff()
        {
            return gte[583] ?? gtf(583, 15477, 4);
        }

        public static string fG()
        {
            return gte[584] ?? gtf(584, 15481, 15);
        }

        public static string fg()
        {
            return gte[585] ?? gtf(585, 15496, 15);
        }

        public static string fH()
        {
            return gte[586] ?? gtf(586, 15511, 81);
        }

        public static string fh()
        {
            return gte[587] ?? gtf(587, 15592, 12);
        }

        public static string fI()
        {
            return gte[588] ?? gtf(588, 15604, 17);
        }

        public static string fi()
        {
            return gte[589] ?? gtf(589, 15621, 20);
        }

        public static string fJ()
        {
            return gte[590] ?? gtf(590, 15641, 24);
        }

        public static string fj()
        {
            return gte[591] ?? gtf(591, 15665, 24);
        }

        public static string fK()
        {
            return gte[592] ?? gtf(592, 15689, 17);
        }

        public static string fk()
        {
            return gte[593] ?? gtf(593, 15706, 21);
        }

        public static string fL()
        {
            return gte[594] ?? gtf(594, 15727, 21);
        }

        /// <summary>
        /// Reads index 595, and 15748 plus 68 is 15816 for fM.
        /// </summary>
        public static string fl()
        {
            return gte[595] ?? gtf(595, 15748, 68);
        }

        public static string fM()
        {
            return gte[596] ?? gtf(596, 15816, 10);
        }

        public static string fm()
        {
            return gte[597] ?? gtf(597, 15826, 31);
        }

        public static string fN()
        {
            return gte[598] ?? gtf(598, 15857, 38);
        }

        public static string fn()
        {
            return gte[599] ?? gtf(599, 15895, 15);
        }

        public static string fO()
        {
            return gte[600] ?? gtf(600, 15910, 17);
        }

        public static string fo()
        {
            return gte[601] ?? gtf(601, 15927, 7);
        }

        public static string fP()
        {
            return gte[602] ?? gtf(602, 15934, 18);
        }

        public static string fp()
        {
            return gte[603] ?? gtf(603, 15952, 8);
        }

        public static string fQ()
        {
            return gte[604] ?? gtf(604, 15960, 35);
        }

        public static string fq()
        {
            return gte[605] ?? gtf(605, 15995, 83);
        }

        /// <summary>
        /// Its third argument, 177, is far above its neighbours. The sum 16078 plus 177 is 16255,
        /// which fr uses at index 607.
        /// </summary>
        public static string fR()
        {
            return gte[606] ?? gtf(606, 16078, 177);
        }

        public static string fr()
        {
            return gte[607] ?? gtf(607, 16255, 26);
        }

        public static string fS()
        {
            return gte[608] ?? gtf(608, 16281, 14);
        }

        public static string fs()
        {
            return gte[609] ?? gtf(609, 16295, 17);
        }

        public static string fT()
        {
            return gte[610] ?? gtf(610, 16312, 59);
        }

        public static string ft()
        {
            return gte[611] ?? gtf(611, 16371, 66);
        }

        public static string fU()
        {
            return gte[612] ?? gtf(612, 16437, 15);
        }

        public static string fu()
        {
            return gte[613] ?? gtf(613, 16452, 8);
        }

        public static string fV()
        {
            return gte[614] ?? gtf(614, 16460, 10);
        }

        public static string fv()
        {
            return gte[615] ?? gtf(615, 16470, 22);
        }

        public static string fW()
        {
            return gte[616] ?? gtf(616, 16492, 14);
        }

        public static string fw()
        {
            return gte[617] ?? gtf(617, 16506, 59);
        }

        /// <summary>
        /// Reads index 618 with third argument 161. The sum 16565 plus 161 gives 16726 for fx.
        /// </summary>
        public static string fX()
        {
            return gte[618] ?? gtf(618, 16565, 161);
        }

        public static string fx()
        {
            return gte[619] ?? gtf(619, 16726, 95);
        }

        public static string fY()
        {
            return gte[620] ?? gtf(620, 16821, 93);
        }

        public static string fy()
        {
            return gte[621] ?? gtf(621, 16914, 102);
        }

        /// <summary>
        /// Reads index 622 with third argument 144. The sum 17016 plus 144 is 17160 for fz.
        /// </summary>
        public static string fZ()
        {
            return gte[622] ?? gtf(622, 17016, 144);
        }

        /// <summary>
        /// Reads index 623, which closes the lowercase f names. The sum 17160 plus 109 is 17269,
        /// GA's second argument.
        /// </summary>
        public static string fz()
        {
            return gte[623] ?? gtf(623, 17160, 109);
        }

        public static string GA()
        {
            return gte[624] ?? gtf(624, 17269, 32);
        }

        public static string Ga()
        {
            return gte[625] ?? gtf(625, 17301, 30);
        }

        public static string GB()
        {
            return gte[626] ?? gtf(626, 17331, 39);
        }

        public static string Gb()
        {
            return gte[627] ?? gtf(627, 17370, 18);
        }

        /// <summary>
        /// Reads index 628, and 17388 plus 91 is 17479 for Gc.
        /// </summary>
        public static string GC()
        {
            return gte[628] ?? gtf(628, 17388, 91);
        }

        public static string Gc()
        {
            return gte[629] ?? gtf(629, 17479, 85);
        }

        /// <summary>
        /// Reads index 630 with third argument 116. The sum 17564 plus 116 is 17680, which Gd then
        /// uses.
        /// </summary>
        public static string GD()
        {
            return gte[630] ?? gtf(630, 17564, 116);
        }

        /// <summary>
        /// Reads index 631 with third argument 123. The sum 17680 plus 123 gives 17803 for GE.
        /// </summary>
        public static string Gd()
        {
            return gte[631] ?? gtf(631, 17680, 123);
        }

        public static string GE()
        {
            return gte[632] ?? gtf(632, 17803, 16);
        }

        public static string Ge()
        {
            return gte[633] ?? gtf(633, 17819, 57);
        }

        public static string GF()
        {
            return gte[634] ?? gtf(634, 17876, 9);
        }

        public static string Gf()
        {
            return gte[635] ?? gtf(635, 17885, 9);
        }

        public static string GG()
        {
            return gte[636] ?? gtf(636, 17894, 27);
        }

        public static string Gg()
        {
            return gte[637] ?? gtf(637, 17921, 24);
        }

        public static string GH()
        {
            return gte[638] ?? gtf(638, 17945, 11);
        }

        public static string Gh()
        {
            return gte[639] ?? gtf(639, 17956, 17);
        }

        public static string GI()
        {
            return gte[640] ?? gtf(640, 17973, 20);
        }

        public static string Gi()
        {
            return gte[641] ?? gtf(641, 17993, 22);
        }

        /// <summary>
        /// Reads index 642, and 18015 plus 99 is 18114 for Gj.
        /// </summary>
        public static string GJ()
        {
            return gte[642] ?? gtf(642, 18015, 99);
        }

        public static string Gj()
        {
            return gte[643] ?? gtf(643, 18114, 14);
        }

        public static string GK()
        {
            return gte[644] ?? gtf(644, 18128, 12);
        }

        public static string Gk()
        {
            return gte[645] ?? gtf(645, 18140, 14);
        }

        public static string GL()
        {
            return gte[646] ?? gtf(646, 18154, 8);
        }

        public static string Gl()
        {
            return gte[647] ?? gtf(647, 18162, 15);
        }

        public static string GM()
        {
            return gte[648] ?? gtf(648, 18177, 40);
        }

        public static string Gm()
        {
            return gte[649] ?? gtf(649, 18217, 56);
        }

        public static string GN()
        {
            return gte[650] ?? gtf(650, 18273, 4);
        }

        public static string Gn()
        {
            return gte[651] ?? gtf(651, 18277, 27);
        }

        public static string GO()
        {
            return gte[652] ?? gtf(652, 18304, 32);
        }

        public static string Go()
        {
            return gte[653] ?? gtf(653, 18336, 2);
        }

        public static string GP()
        {
            return gte[654] ?? gtf(654, 18338, 58);
        }

        public static string Gp()
        {
            return gte[655] ?? gtf(655, 18396, 24);
        }

        /// <summary>
        /// Reads index 656 with third argument 1. The sum 18420 plus 1 is 18421 for Gq.
        /// </summary>
        public static string GQ()
        {
            return gte[656] ?? gtf(656, 18420, 1);
        }

        public static string Gq()
        {
            return gte[657] ?? gtf(657, 18421, 33);
        }

        public static string GR()
        {
            return gte[658] ?? gtf(658, 18454, 6);
        }

        public static string Gr()
        {
            return gte[659] ?? gtf(659, 18460, 21);
        }

        /// <summary>
        /// Reads index 660 with third argument 1. The sum 18481 plus 1 gives 18482, the second
        /// argument Gs uses.
        /// </summary>
        public static string GS()
        {
            return gte[660] ?? gtf(660, 18481, 1);
        }

        /// <summary>
        /// Reads index 661, and 18482 plus 91 is 18573 for GT.
        /// </summary>
        public static string Gs()
        {
            return gte[661] ?? gtf(661, 18482, 91);
        }

        public static string GT()
        {
            return gte[662] ?? gtf(662, 18573, 13);
        }

        public static string Gt()
        {
            return gte[663] ?? gtf(663, 18586, 4);
        }

        public static string GU()
        {
            return gte[664] ?? gtf(664, 18590, 18);
        }

        public static string Gu()
        {
            return gte[665] ?? gtf(665, 18608, 16);
        }

        public static string GV()
        {
            return gte[666] ?? gtf(666, 18624, 12);
        }

        public static string Gv()
        {
            return gte[667] ?? gtf(667, 18636, 17);
        }

        public static string GW()
        {
            return gte[668] ?? gtf(668, 18653, 23);
        }

        public static string Gw()
        {
            return gte[669] ?? gtf(669, 18676, 12);
        }

        public static string GX()
        {
            return gte[670] ?? gtf(670, 18688, 13);
        }

        public static string Gx()
        {
            return gte[671] ?? gtf(671, 18701, 43);
        }

        public static string GY()
        {
            return gte[672] ?? gtf(672, 18744, 53);
        }

        public static string Gy()
        {
            return gte[673] ?? gtf(673, 18797, 6);
        }

        public static string GZ()
        {
            return gte[674] ?? gtf(674, 18803, 45);
        }

        public static string Gz()
        {
            return gte[675] ?? gtf(675, 18848, 14);
        }

        public static string gA()
        {
            return gte[676] ?? gtf(676, 18862, 23);
        }

        /// <summary>
        /// Its third argument, 238, is the largest in the class. The sum 18885 plus 238 is 19123,
        /// where gB begins at index 678.
        /// </summary>
        public static string ga()
        {
            return gte[677] ?? gtf(677, 18885, 238);
        }

        public static string gB()
        {
            return gte[678] ?? gtf(678, 19123, 13);
        }

        public static string gb()
        {
            return gte[679] ?? gtf(679, 19136, 11);
        }

        public static string gC()
        {
            return gte[680] ?? gtf(680, 19147, 13);
        }

        public static string gc()
        {
            return gte[681] ?? gtf(681, 19160, 7);
        }

        public static string gD()
        {
            return gte[682] ?? gtf(682, 19167, 11);
        }

        public static string gd()
        {
            return gte[683] ?? gtf(683, 19178, 5);
        }

        public static string gE()
        {
            return gte[684] ?? gtf(684, 19183, 17);
        }

        public static string ge()
        {
            return gte[685] ?? gtf(685, 19200, 12);
        }

        public static string gF()
        {
            return gte[686] ?? gtf(686, 19212, 12);
        }

        public static string gf()
        {
            return gte[687] ?? gtf(687, 19224, 16);
        }

        public static string gG()
        {
            return gte[688] ?? gtf(688, 19240, 8);
        }

        /// <summary>
        /// Reads index 689, and 19248 plus 53 is 19301 for gH.
        /// </summary>
        public static string gg()
        {
            return gte[689] ?? gtf(689, 19248, 53);
        }

        public static string gH()
        {
            return gte[690] ?? gtf(690, 19301, 13);
        }

        public static string gh()
        {
            return gte[691] ?? gtf(691, 19314, 7);
        }

        public static string gI()
        {
            return gte[692] ?? gtf(692, 19321, 5);
        }

        public static string gi()
        {
            return gte[693] ?? gtf(693, 19326, 40);
        }

        public static string gJ()
        {
            return gte[694] ?? gtf(694, 19366, 5);
        }

        public static string gj()
        {
            return gte[695] ?? gtf(695, 19371, 40);
        }

        public static string gK()
        {
            return gte[696] ?? gtf(696, 19411, 6);
        }

        /// <summary>
        /// Reads index 697 with third argument 85. The sum 19417 plus 85 gives 19502 for gL.
        /// </summary>
        public static string gk()
        {
            return gte[697] ?? gtf(697, 19417, 85);
        }

        public static string gL()
        {
            return gte[698] ?? gtf(698, 19502, 76);
        }

        public static string gl()
        {
            return gte[699] ?? gtf(699, 19578, 13);
        }

        /// <summary>
        /// Reads index 700 with third argument 118. The sum 19591 plus 118 is 19709 for gm.
        /// </summary>
        public static string gM()
        {
            return gte[700] ?? gtf(700, 19591, 118);
        }

        public static string gm()
        {
            return gte[701] ?? gtf(701, 19709, 12);
        }

        public static string gN()
        {
            return gte[702] ?? gtf(702, 19721, 12);
        }

        public static string gn()
        {
            return gte[703] ?? gtf(703, 19733, 4);
        }

        public static string gO()
        {
            return gte[704] ?? gtf(704, 19737, 12);
        }

        public static string go()
        {
            return gte[705] ?? gtf(705, 19749, 13);
        }

        public static string gP()
        {
            return gte[706] ?? gtf(706, 19762, 4);
        }

        public static string gp()
        {
            return gte[707] ?? gtf(707, 19766, 14);
        }

        public static string gQ()
        {
            return gte[708] ?? gtf(708, 19780, 9);
        }

        public static string gq()
        {
            return gte[709] ?? gtf(709, 19789, 11);
        }

        public static string gR()
        {
            return gte[710] ?? gtf(710, 19800, 9);
        }

        public static string gr()
        {
            return gte[711] ?? gtf(711, 19809, 6);
        }

        public static string gS()
        {
            return gte[712] ?? gtf(712, 19815, 5);
        }

        public static string gs()
        {
            return gte[713] ?? gtf(713, 19820, 8);
        }

        public static string gT()
        {
            return gte[714] ?? gtf(714, 19828, 7);
        }

        public static string gt()
        {
            return gte[715] ?? gtf(715, 19835, 11);
        }

        public static string gU()
        {
            return gte[716] ?? gtf(716, 19846, 10);
        }

        public static string gu()
        {
            return gte[717] ?? gtf(717, 19856, 13);
        }

        public static string gV()
        {
            return gte[718] ?? gtf(718, 19869, 15);
        }

        public static string gv()
        {
            return gte[719] ?? gtf(719, 19884, 14);
        }

        public static string gW()
        {
            return gte[720] ?? gtf(720, 19898, 8);
        }

        public static string gw()
        {
            return gte[721] ?? gtf(721, 19906, 10);
        }

        public static string gX()
        {
            return gte[722] ?? gtf(722, 19916, 9);
        }

        public static string gx()
        {
            return gte[723] ?? gtf(723, 19925, 5);
        }

        public static string gY()
        {
            return gte[724] ?? gtf(724, 19930, 10);
        }

        public static string gy()
        {
            return gte[725] ?? gtf(725, 19940, 10);
        }

        public static string gZ()
        {
            return gte[726] ?? gtf(726, 19950, 10);
        }

        /// <summary>
        /// Index 727 is the highest read here, and 19960 is the largest second argument. With third
        /// argument 3 the sum is 19963, and no later accessor in this class uses it.
        /// </summary>
        public static string gz()
        {
            return gte[727] ?? gtf(727, 19960, 3);
        }
    }
}
