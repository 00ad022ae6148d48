/*
 * Holds shared settings as mutable static fields: five label strings from Recruit to Hero, title
 * and version text, a registry key path, a name string and MaxDate.
 */
using System;

namespace BGEdit
{
	public class Constants
	{
		public static string RecruitLabel = "Recruit";
		public static string SubVetLabel = "Green";
		public static string VetLabel = "Line";
		public static string SuperVetLabel = "Veteran";
		public static string HeroLabel = "Hero";
		public static string Title = "BGEdit for CC5";
		public static int MaxDate = 24;
	    public static string RegistryKey = @"SOFTWARE\Mattel Interactive\Close Combat\5.00"; 
		public static string TeamName = "Name";
		public static string Version = "Version 1.2 for CC5";
	}
}
