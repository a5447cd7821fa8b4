/*
 * Builds Manifest objects straight from files, without the host window. It uses the shipped test
 * course and small manifests that Write puts in temp files. The tests check the activity tree,
 * lookup by identifier and the choice of default organization. They also check how xml:base values
 * and item parameters combine into a launch location, the defaults of sequencing attributes, and
 * the InvalidDataException message for files that are no manifest.
 */
using System.IO;
using ADL.SCORM;
using Xunit;

namespace rtehost.Tests
{
	public class ManifestTests
	{
		/// <summary>
		/// Head leaves the manifest tag open so a test can add attributes such as xml:base before
		/// closing it.
		/// </summary>
		private const string Head = "<manifest identifier='M' xmlns='http://www.imsglobal.org/xsd/imscp_v1p1' xmlns:imsss='http://www.imsglobal.org/xsd/imsss'";

		[Fact]
		public void TheTestCourseLoadsAsATreeWithItsControlModes()
		{
			Manifest manifest = new Manifest(Host.CoursePath);

			Assert.Equal("TEST-COURSE", manifest.Identifier);
			Organization organization = manifest.DefaultOrganization;
			Assert.Same(manifest.Organizations[0], organization);
			Assert.Equal(new[] { "CLUSTER", "SCO3" }, new[] { organization.Children[0].Identifier, organization.Children[1].Identifier });
			Activity sco2 = manifest.GetDecendantActivityByID("SCO2");
			Assert.Equal("SCO 2", sco2.Title);
			Assert.Same(organization.Children[0], sco2.Parent);
			// Lookup finds activities only; a resource identifier gives null.
			Assert.Null(manifest.GetDecendantActivityByID("RES1"));
			Assert.True(organization.Sequencing.ControlMode.Flow);
			Assert.True(organization.Sequencing.DeliveryControls.Tracked);
			// SCO2 has no sequencing element, so its Sequencing is null rather than filled with
			// defaults.
			Assert.Null(sco2.Sequencing);
			Assert.EndsWith("/data/course/sco2.html", ((Item)sco2).LaunchLocation);
		}

		[Fact]
		public void DefaultsBasesAndParametersApply()
		{
			// Worked example for B1: pkg/ on the manifest, res/ on resources and one/ on R1 join
			// into pkg/res/one/a.html, then its parameters ?x=1 are appended. B2's y=2 has no
			// leading ?, so it joins R2's existing query with & ahead of the #end fragment. B3's
			// #top leaves R2's query and #end unchanged.
			string path = Write(Head + " xml:base='pkg/'><organizations default='B'>" +
				"<organization identifier='A'><title>A</title><item identifier='A1' identifierref='R1'><title>A1</title></item></organization>" +
				"<organization identifier='B'><title>B</title>" +
				"<item identifier='B1' identifierref='R1' parameters='?x=1'><title>B1</title>" +
				"<imsss:sequencing><imsss:controlMode forwardOnly='1'/><imsss:deliveryControls tracked='false'/></imsss:sequencing></item>" +
				"<item identifier='B2' identifierref='R2' parameters='y=2'><title>B2</title></item>" +
				"<item identifier='B3' identifierref='R2' parameters='#top'><title>B3</title></item></organization>" +
				"</organizations><resources xml:base='res/'>" +
				"<resource identifier='R1' href='a.html' xml:base='one/'/><resource identifier='R2' href='b.html?z=0#end'/></resources></manifest>");

			Manifest manifest = new Manifest(path);
			string folder = new System.Uri(Path.GetDirectoryName(path) + "/").AbsoluteUri;

			Assert.Equal("B", manifest.DefaultOrganization.Identifier);
			Item b1 = (Item)manifest.GetDecendantActivityByID("B1");
			Assert.Equal(folder + "pkg/res/one/a.html?x=1", b1.LaunchLocation);
			Assert.Equal(folder + "pkg/res/b.html?z=0&y=2#end", ((Item)manifest.GetDecendantActivityByID("B2")).LaunchLocation);
			Assert.Equal(folder + "pkg/res/b.html?z=0#end", ((Item)manifest.GetDecendantActivityByID("B3")).LaunchLocation);

			// forwardOnly='1' uses the digit form of xs:boolean. Choice and choiceExit come out
			// true and flow false when absent. The two set-by-content flags are absent and come
			// out false beside the explicit tracked='false'.
			ControlMode mode = b1.Sequencing.ControlMode;
			Assert.True(mode.Choice && mode.ChoiceExit && mode.ForwardOnly);
			Assert.False(mode.Flow);
			DeliveryControls delivery = b1.Sequencing.DeliveryControls;
			Assert.False(delivery.Tracked || delivery.CompletionSetByContent || delivery.ObjectiveSetByContent);
		}

		[Fact]
		public void FilesThatAreNoManifestAreRejectedWithAReason()
		{
			string missing = Write(Head + "><organizations><organization identifier='O'><title>O</title>" +
				"<item identifier='I' identifierref='NONE'><title>I</title></item></organization></organizations><resources/></manifest>");
			// An identifierref with no matching resource names the missing identifier. A root
			// element other than manifest names that element, and text that is not XML says so.
			Assert.Contains("'NONE'", Assert.Throws<InvalidDataException>(() => new Manifest(missing)).Message);

			Assert.Contains("<html>", Assert.Throws<InvalidDataException>(() => new Manifest(Write("<html/>"))).Message);
			Assert.Contains("not readable XML", Assert.Throws<InvalidDataException>(() => new Manifest(Write("plain text"))).Message);
		}

		private static string Write(string text)
		{
			string path = Path.GetTempFileName();
			File.WriteAllText(path, text);
			return path;
		}
	}
}
