/*
 * Provides fixed option lists for the acquisition settings as static properties, each a list of
 * NovelValue entries whose Name is the display text (also what ToString returns) and whose Value
 * is the code. The lists are shared and their setters are public, so replacing or changing a list
 * in one place is seen by every other user.
 */
using System.Collections.Generic;

namespace LanbeFen.MainParamCtrls.Data
{
    public class NovelAcqData
    {
        /// <summary>
        /// A static constructor runs once, before the first access to any static member, so every
        /// property getter already finds its list filled.
        /// </summary>
        static NovelAcqData()
        {
            Init();
        }

        private static void Init()
        {
            // The list order is not the code order here: the first entry, 毫秒, carries "2",
            // followed by "0", "1" and "3", so consumers must read Value rather than the position;
            // index 0 does not mean code 0.
            DateUnit = new List<NovelValue>() {
                new NovelValue() { Name="毫秒",Value="2"}
                ,new NovelValue() { Name="秒" , Value="0"  }
                ,new NovelValue() { Name="分" , Value="1"  }
                ,new NovelValue() { Name="小时" , Value="3"  }
            };

            // Value is the Name without the degree sign, e.g. "540°" carries "540".
            TotalAngles = new List<NovelValue>() {
                 new NovelValue() { Name="0°" ,Value="0" }
                ,new NovelValue() { Name="45°" ,Value="45" }
                ,new NovelValue() { Name="90°" ,Value="90" }
                ,new NovelValue() { Name="180°" ,Value="180" }
                ,new NovelValue() { Name="270°" ,Value="270" }
                ,new NovelValue() { Name="360°" ,Value="360" }
                ,new NovelValue() { Name="540°" ,Value="540" }
            };

            // The positive angles up to 270 come first and the negatives from -45 to -270 follow,
            // so a position in this list is not an angle in sorted order.
            Angles = new List<NovelValue>() {
                 new NovelValue() { Name="0°" ,Value="0" }
                ,new NovelValue() { Name="45°" ,Value="45" }
                ,new NovelValue() { Name="90°" ,Value="90" }
                ,new NovelValue() { Name="135°" ,Value="135" }
                ,new NovelValue() { Name="180°" ,Value="180" }
                ,new NovelValue() { Name="225°" ,Value="225" }
                ,new NovelValue() { Name="270°" ,Value="270" }
                ,new NovelValue() { Name="-45°" ,Value="-45" }
                ,new NovelValue() { Name="-90°" ,Value="-90" }
                ,new NovelValue() { Name="-135°" ,Value="-135" }
                ,new NovelValue() { Name="-180°" ,Value="-180" }
                ,new NovelValue() { Name="-225°" ,Value="-225" }
                ,new NovelValue() { Name="-270°" ,Value="-270" }
            };


            // The steps jump from 6 to 10, so neighbouring Values are not evenly spaced.
            FrameAngle = new List<NovelValue>() {
                 new NovelValue() { Name="1°" ,Value="1" }
                ,new NovelValue() { Name="2°" ,Value="2" }
                ,new NovelValue() { Name="3°" ,Value="3" }
                ,new NovelValue() { Name="4°" ,Value="4" }
                ,new NovelValue() { Name="5°" ,Value="5" }
                ,new NovelValue() { Name="6°" ,Value="6" }
                ,new NovelValue() { Name="10°" ,Value="10" }
            };

            RotationUnit = new List<NovelValue>() {
                new NovelValue(){Name="秒/转",Value="0"},
                new NovelValue(){Name="分/转",Value="1"}
            };

            // Only Name is set on these entries; Value stays null, so any code that reads Value
            // gets null.
            DosageUnit = new List<NovelValue>() {
                new NovelValue(){Name="Tc99m sc 120"},
                new NovelValue(){Name="Tc99m sc 140"}
            };


            // As with the time units, position and code differ here: the third entry carries "3"
            // and the fourth carries "2".
            DetectorInfos = new List<NovelValue>() {
                new NovelValue(){Name="探头一",Value="0"},
                new NovelValue(){Name="探头二",Value="1"},
                new NovelValue(){Name="任意探头",Value="3"},
                new NovelValue(){Name="两个探头",Value="2"}
            };


            // These entries have no Value either; the matrix size exists only as Name text such as
            // "256*1024".
            NavelMatrix=new List<NovelValue>() {
                new NovelValue(){Name="256*512"},
                new NovelValue(){Name="256*1024"},
                new NovelValue(){Name="512*1024"},
             };


            // The single entry has only a Name, so Value is null.
            EnergyPresets = new List<NovelValue>() {
                 new NovelValue(){Name="Tc99m SC [140 and 120]"},
             };

            // Values run from 0 to 4 in list order, so index and code agree in this list; the same
            // holds for the two orientation lists and the rotation unit list.
            PatientPositionType = new List<NovelValue>() {
                 new NovelValue(){Name="仰卧",Value="0"},
                 new NovelValue(){Name="俯卧",Value="1"},
                 new NovelValue(){Name="左侧卧",Value="2"},
                 new NovelValue(){Name="右侧卧",Value="3"},
                 new NovelValue(){Name="站立",Value="4"}
             };

            PatientOrientationType = new List<NovelValue>() {
                 new NovelValue(){Name="头先进",Value="0"},
                 new NovelValue(){Name="脚先进",Value="1"},
                 new NovelValue(){Name="向内",Value="2"},
                 new NovelValue(){Name="向外",Value="3"},
                 new NovelValue(){Name="向左",Value="4"},
                 new NovelValue(){Name="向右",Value="5"}
             };


            RotationOrientationType = new List<NovelValue>() {
                 new NovelValue(){Name="顺时针",Value="0"},
                 new NovelValue(){Name="逆时针",Value="1"}
             };

            // Unlike the other coded lists, these Values are words rather than numbers, e.g. "AC"
            // for the first entry.
            CTProtocols = new List<NovelValue>() {
                 new NovelValue(){Name="衰减校正",Value="AC"},
                 new NovelValue(){Name="定位",Value="Localization"},
                 new NovelValue(){Name="诊断",Value="Diagnostic"}
             };
        }

        /// <summary>
        /// 时间单位
        /// </summary>
        public static List<NovelValue> DateUnit { get; set; }
        
        /// <summary>
        /// 角度
        /// </summary>
        public static List<NovelValue> Angles { get; set; }
        
        /// <summary>
        /// 总角度
        /// </summary>
        public static List<NovelValue> TotalAngles { get; set; }

        /// <summary>
        /// 画面单角度
        /// </summary>
        public static List<NovelValue> FrameAngle { get; set; }

        /// <summary>
        /// 转速单位
        /// </summary>
        public static List<NovelValue> RotationUnit { get; set; }

        /// <summary>
        /// 剂量单位
        /// </summary>
        public static List<NovelValue> DosageUnit {get;set;}

        /// <summary>
        /// 探头信息
        /// </summary>
        public static List<NovelValue> DetectorInfos { get; set; }

        /// <summary>
        /// 采集矩阵
        /// </summary>
        public static List<NovelValue> NavelMatrix { get; set; }

        /// <summary>
        /// 能量预置
        /// </summary>
        public static List<NovelValue> EnergyPresets { get; set; }

        /// <summary>
        /// 病人的体位
        /// </summary>
        public static List<NovelValue> PatientPositionType { get; set; }

        /// <summary>
        /// 病人的方位
        /// </summary>
        public static List<NovelValue> PatientOrientationType { get; set; }

        /// <summary>
        /// 旋转方向
        /// </summary>
        public static List<NovelValue> RotationOrientationType { get; set; }

        /// <summary>
        /// CT协议
        /// </summary>
        public static List<NovelValue> CTProtocols { get; set; }
    }
}
