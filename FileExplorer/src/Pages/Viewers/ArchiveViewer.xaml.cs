/*
 * Lists the entries of an archive file and extracts them into a new folder. LoadAsync reads every
 * entry of OpeningFile into the files field, and ShowFiles builds either a top-level or a flat
 * listing from it, with folder sizes summed from the files beneath them. ExtractFile reopens the
 * archive and writes each file entry under a freshly named folder. If the user chooses to view the
 * result, it stores that folder in ShouldNavigateTo and closes the modal page.
 */
using FileExplorer.Services;
using Newtonsoft.Json;
using SharpCompress.Archives;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XFCom;
using static XFCom.XFCommonUtils;

namespace FileExplorer.Pages.Viewers
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ArchiveViewer : ContentPage, IMayNavigateAfterClose, ILoadable
	{
		/// <summary>
		/// Holds all entries read from the archive, with folder paths trimmed of their trailing
		/// slash; it stays null until LoadAsync succeeds, and ShowFiles checks for that.
		/// </summary>
		List<PlatformFile> files;

		public PlatformFile OpeningFile { get; set; }
		public PlatformFile ShouldNavigateTo { get; set; }

		public ArchiveViewer()
		{
			InitializeComponent();
		}

		public async Task LoadAsync()
		{
			var file = OpeningFile;
			// With no OpeningFile set, nothing is read or shown.
			if (file == null) return;

			Title = file.Name;

			try
			{
				SetLoading(true);
				files = await ReadArchiveAsync(file);

				// ShowFiles comes last, so an empty archive keeps its extract button disabled.
				SetLoading(false);
				ShowFiles();
			}
			catch
			{
				// Any failure while opening or reading the archive ends here.
				Ui.ShowToast("zipUnknown".Loc());
				loading.IsVisible = false;
			}
		}

		async Task<List<PlatformFile>> ReadArchiveAsync(PlatformFile file)
		{
			var files = new List<PlatformFile>();

			using (var stream = file.OpenRead())
			using (var arc = ArchiveFactory.Open(stream))
			{
				foreach (var entry in arc.Entries)
				{
					var ext = Path.GetExtension(entry.Key);

					var name = entry.Key;
					if (entry.IsDirectory)
					{
						// Trimming the separator turns "docs/" into "docs", so the key matches the
						// folder-size keys that ShowFiles looks up.
						if (entry.Key.EndsWith("/") || entry.Key.EndsWith("\\"))
						{
							name = name.Substring(0, name.Length - 1);
						}
					}

					files.Add(new PlatformFile
					{
						Path = name,
						Length = entry.Size,
						Ext = ext,
						IsFolder = entry.IsDirectory,
						Mime = entry.IsDirectory ? MimeMapping.FolderMime : MimeMapping.TryGetMime(ext),
						LastModified = ((DateTimeOffset)(entry.LastModifiedTime ?? DateTime.Now)).ToUnixTimeMilliseconds()
					});
				}
			}

			// All reading above runs synchronously; the list is returned as an already completed
			// task.
			return await Task.FromResult(files);
		}

		void ShowFiles()
		{
			if (files == null) return;

			var json = JsonConvert.SerializeObject(files);

			bool flat = chkShowAll.IsToggled;
			var listing = new List<PlatformFile>();
			// Maps each folder path to the summed length of all files beneath it at any depth; the
			// empty key holds the archive's total.
			var dirs = new Dictionary<string, long>
			{
				[""] = 0
			};

			foreach (var file in files)
			{
				var dir = Path.GetDirectoryName(file.Path);

				if (!file.IsFolder)
				{
					var ancestor = dir;
					// For "a/b/c.txt" of length 10, this adds 10 to "a/b" and then to "a", and
					// stops once GetDirectoryName returns the empty string.
					while (ancestor != "")
					{
						dirs[ancestor] = dirs.GetOrDefault(ancestor, 0) + file.Length;
						ancestor = Path.GetDirectoryName(ancestor);
					}

					dirs[""] += file.Length;
				}

				file.Copy();

				// Flat mode lists every entry under its full path; otherwise only entries with no
				// parent folder are listed, by file name.
				if (flat)
				{
					//show files of all folder
					//transform Path to Name
					file.Name = file.Path;
					listing.Add(file);
				}
				else
				{
					if (dir == "")
					{
						//show only top layer files
						file.Name = Path.GetFileName(file.Path);
						listing.Add(file);
					}
				}
			}

			foreach (var file in listing)
			{
				if (file.IsFolder)
				{
					// A folder shows the total size of the files it contains.
					file.Length = dirs.GetOrDefault(file.Path, 0);
				}
			}

			// Folders sort before files, and each group is ordered by name.
			listing.Sort((a, b) => a.IsFolder == b.IsFolder ? a.Name.CompareTo(b.Name) : a.IsFolder ? -1 : 1);

			lblTotalSize.Text = " " + AppUtils.FormatFileSize(dirs[""]);
			lstFiles.ItemsSource = listing;
			btnExtract.IsEnabled = files.Count > 0;
		}

		async void ExtractFile(object sender, EventArgs e)
		{
			SetLoading(true);

			var file = OpeningFile;

			string folder = null;
			// A path that parses as a non-file URI has no usable parent folder, so output goes to
			// the first drive's existing Download folder, or one created on the first drive.
			if (Uri.TryCreate(file.Path, UriKind.Absolute, out var uri) && uri.Scheme != "file")
			{
				var drives = await App.PlatformFileSystem.GetDrivesAsync();
				if (drives.Count == 0)
				{
					await DisplayAlert("Error", "zipErrorNoDrive".Loc(), "ok".Loc());
					SetLoading(false);
					return;
				}

				foreach (var drive in drives)
				{
					var downloadPath = Path.Combine(drive.Path, "Download");
					if (Directory.Exists(downloadPath))
					{
						folder = downloadPath;
						break;
					}
				}

				if (folder == null)
				{
					var drive = drives.First();
					folder = Path.Combine(drive.Path, "Download");
					Directory.CreateDirectory(folder);
				}
			}
			else
			{
				folder = Path.GetDirectoryName(file.Path);
			}

			var baseName = Path.GetFileNameWithoutExtension(file.Name);
			string expectingName = baseName;
			string extractingFolder = Path.Combine(folder, expectingName);
			int n = 0;
			// If "photos" is taken, this tries "photos-1", then "photos-2", and so on.
			while (Directory.Exists(extractingFolder))
			{
				n++;
				expectingName = $"{baseName}-{n}";
				extractingFolder = Path.Combine(folder, expectingName);
			}

			try
			{
				var root = Path.GetFullPath(extractingFolder);
				// The trailing separator stops a sibling such as "photos-1" from passing the
				// prefix test for "photos".
				if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
				{
					root += Path.DirectorySeparatorChar;
				}

				using (var stream = file.OpenRead())
				using (var arc = ArchiveFactory.Open(stream))
				{
					foreach (var entry in arc.Entries)
					{
						if (!entry.IsDirectory)
						{
							var path = Path.GetFullPath(Path.Combine(extractingFolder, entry.Key));
							// Entries that resolve outside the extraction folder, such as keys
							// containing "..", are skipped.
							if (!path.StartsWith(root, StringComparison.Ordinal))
							{
								continue;
							}
							Directory.CreateDirectory(Path.GetDirectoryName(path));
							entry.WriteToFile(path);
						}
					}
				}

				if (await DisplayAlert("zipExtracted".Loc(), expectingName, "view".Loc(), "cancel".Loc()))
				{
					ShouldNavigateTo = new PlatformFile
					{
						IsFolder = true,
						Path = extractingFolder,
						Mime = MimeMapping.FolderMime,
						Name = expectingName
					};
					// Closing the modal lets the caller read ShouldNavigateTo; the finally block
					// still runs on this return.
					await Navigation.PopModalAsync();
					return;
				}
			}
			catch (Exception ex)
			{
				await DisplayAlert("Error", ex.Message, "ok".Loc());
			}
			finally
			{
				SetLoading(false);
			}
		}

		void SetLoading(bool isLoading)
		{
			btnExtract.IsEnabled = !isLoading;
			loading.IsRunning = isLoading;
		}

		void chkShowAll_Toggled(object sender, ToggledEventArgs e)
		{
			// Rebuilds the listing from the stored entries without reading the archive again.
			ShowFiles();
		}
	}
}
