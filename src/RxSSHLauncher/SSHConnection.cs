/*
 * Manages one SSH.NET client for a host. It can list a remote "connected" folder, parse its "ls
 * -la" output into SSHFile records, and open or close local port forwards. MakeConnection builds
 * the authentication list (key file if present, password if non-empty), checks the server's host
 * key against fixed fingerprints during the handshake, and connects. Later calls are only
 * meaningful while the client exists, and DestroyConnection or the finalizer tears it down.
 * Exceptions caught in the public methods and errors the library raises asynchronously both go
 * through TryFire, which logs to the console and raises ErrorOccurred. UnitEntryUI and
 * PortForwardUI wrap files and forwards for display and match them by name or by port pair.
 */
using System;
using System.Collections.Generic;


using System.IO;

using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;

using Renci.SshNet;
using Renci.SshNet.Common;	// for ExceptionEventArgs

namespace RxSSHLauncher
{
	//-------------------------------------------------------------
	//
	// SSHErrorEventArgs
	//
	public class SSHErrorEventArgs : EventArgs
	{
		//-----------------------------------------------------------
		public SSHErrorEventArgs () { }
		//-----------------------------------------------------------
		public SSHErrorEventArgs (string strFunction, Exception ee)
		{
			// Only this constructor stamps the time, in local time; the parameterless one leaves
			// ErrorTimestamp at DateTime.MinValue.
			CallingFunction = strFunction;
			Error = ee;
			ErrorTimestamp = DateTime.Now;
		}
		//-----------------------------------------------------------
		public Exception Error;
		/// <summary>
		/// True for exceptions caught inside this class's own methods, false for errors pushed by
		/// the SSH library's ErrorOccurred event.
		/// </summary>
		public bool isSpecificallyGenerated;
		public string CallingFunction = "";
		public DateTime ErrorTimestamp = DateTime.MinValue;
	} // class SSHErrorEventArgs
	//-------------------------------------------------------------

	//-------------------------------------------------------------
	//
	// SSHConnection
	//
	public class SSHConnection
	{
		//-----------------------------------------------------------
		private TimeSpan tsKeepAlive = new TimeSpan( 0, 0, 30 ); // every 30s send dummy traffic.
		//-----------------------------------------------------------
		// constructor
		//
		public SSHConnection (string hostname, string username, string password, string keyfilename = "",int port=22)
		 {
			strHostname = hostname;
			sshPort = port;
			strUsername = username;
			strPassword = password;
			// An empty key file name means MakeConnection offers password authentication only.
			strKeyFilename = keyfilename;
		}
		//-----------------------------------------------------------
		~SSHConnection ()
		{
			Console.WriteLine( DateTime.Now.ToString() + " ::: Destructor SSHConnection()" );
			// clean up all our SSh resources.
			//
			try
			{
				// Exceptions are swallowed because an exception escaping a finalizer would end the
				// process.
				DestroyConnection();
			} catch (Exception)
			{
			}
		}
		//-----------------------------------------------------------
		public void MakeConnection ()
		{
			// A client that exists but has dropped is not rebuilt here; DestroyConnection must
			// clear mySSH first. The same applies after Connect throws, since mySSH is already
			// assigned at that point.
			if (mySSH == null) 
			{
				var lstAuth = new List<AuthenticationMethod>();

				if (!string.IsNullOrEmpty( strKeyFilename ))
				{
					// A key path that does not exist is skipped silently and the password, if any,
					// is the only method offered.
					if(File.Exists( strKeyFilename ) == true )
					{
						var keyFile = new PrivateKeyFile( strKeyFilename );
						var keyAuth = new PrivateKeyAuthenticationMethod( strUsername, new PrivateKeyFile[] { keyFile } );
						lstAuth.Add( keyAuth );
					}
				} // if ... using the key

				if(! string.IsNullOrEmpty(strPassword) )
				{
					var pwd = new PasswordAuthenticationMethod( strUsername, strPassword );
					lstAuth.Add( pwd );
				} // if ... using normal password credentials

				// Key authentication, when present, is listed before the password.
				var connectInfo = new ConnectionInfo( strHostname, sshPort, strUsername, lstAuth.ToArray() );
				connectInfo.Timeout = new TimeSpan( 0, 0, 5 );
				
				mySSH = new SshClient( connectInfo );

				// Both handlers are attached before Connect because the host key arrives during
				// the handshake inside Connect.
				mySSH.ErrorOccurred += new EventHandler<Renci.SshNet.Common.ExceptionEventArgs>( MySSH_ErrorOccurred );
				mySSH.HostKeyReceived += new EventHandler<Renci.SshNet.Common.HostKeyEventArgs>( MySSH_HostKeyReceived );
				mySSH.KeepAliveInterval = tsKeepAlive;
				
				// Connection and authentication failures are not caught here and propagate to the
				// caller.
				mySSH.Connect();

			} // if ... we havent connected yet...
		} // MakeConnection()
		//-----------------------------------------------------------
		private void MySSH_HostKeyReceived (object sender, HostKeyEventArgs e)
		{
			string fprintTest = strRxFingerPrint_rsa;
			// BitConverter gives "0A-FF" style text for the bytes 0x0A and 0xFF; removing the
			// dashes gives "0AFF". The comparison below is ordinal, so the stored values must use
			// the same uppercase, dash-free form.
			string myfprint = BitConverter.ToString( e.FingerPrint ).Replace( "-", "" );

			if( e.HostKeyName == "ssh-rsa")
			{
				fprintTest = strRxFingerPrint_rsa; 
			} else if( e.HostKeyName == "ssh-ed25519" )
			{
				fprintTest = strRxFingerPrint_ed25519;
			}

			if (fprintTest.Equals( myfprint ) == false)
			{
				// A match leaves CanTrust as the library set it; only a mismatch forces it to
				// false, which makes the handshake reject the server.
				e.CanTrust = false;
			}
		} // MySSH_HostKeyReceived()
		//-----------------------------------------------------------
		private void MySSH_ErrorOccurred (object sender, Renci.SshNet.Common.ExceptionEventArgs e)
		{
			TryFire( "(async)", e.Exception, isSpecificallyGenerated: false );
		} // MySSH_ErrorOccurred()
		//-----------------------------------------------------------
		public void DestroyConnection ()
		{
			Console.WriteLine( DateTime.Now.ToString() + " ::: DestroyConnection()" );
			Cleanup_SSH();		// slightly redundant.
		} // DestroyConnection()
		//-----------------------------------------------------------
		void TryFire (string strFunc, Exception ee, bool isSpecificallyGenerated)
		{
			var evargs = new SSHErrorEventArgs( strFunc, ee );
			evargs.isSpecificallyGenerated = isSpecificallyGenerated;

			// Every error is written to the console whether or not anyone subscribes to
			// ErrorOccurred.
			Console.WriteLine(string.Format( "{0} ::: {1} => {2}", evargs.ErrorTimestamp, evargs.CallingFunction, evargs.Error ) );
			// fire the event...
			if (ErrorOccurred != null)
			{
				ErrorOccurred( this, evargs );
			}
		} // TryFire()
		//-----------------------------------------------------------
		public ForwardedPortLocal[] GetMyActivePortForwards ()
		{
			var ret = new List<ForwardedPortLocal>();
			// When not connected the result is an empty array rather than null.
			if(SSH_isConnected == true)
			{
				foreach(var fpl in mySSH.ForwardedPorts)
				{
					var realFPL = fpl as ForwardedPortLocal;
					if(realFPL != null)
					{
						// Forwards that were added but are not started are left out.
						if(realFPL.IsStarted == true)
						{
							ret.Add( realFPL );
						}
					}
				}
			}

			return ret.ToArray();
		}  // GetMyActivePortForwards()
		//-----------------------------------------------------------
		public static bool PortIsAvailable(uint port)
		{
			// The result is a snapshot of TCP state only; UDP use is not checked, and the port can
			// be taken by another process right after this returns.
			bool isAvailable = true;
			IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();

			// TCP connections
			if(isAvailable == true )
			{
				foreach (TcpConnectionInformation tcpConnInfo in ipGlobalProperties.GetActiveTcpConnections())
				{
					// Matches any active connection whose local side uses the port, for example an
					// outgoing connection from local port 8080.
					if (tcpConnInfo.LocalEndPoint.Port == port)
					{
						isAvailable = false;
						break;
					}
				}
			} // if ... we havent found it yet.

			// Active TCP listeners
			if (isAvailable == true)
			{
				IPEndPoint[] tcpEndPoints = ipGlobalProperties.GetActiveTcpListeners();
				foreach (IPEndPoint endPoint in tcpEndPoints)
				{
					if (endPoint.Port == port)
					{
						isAvailable = false;
						break;
					}
				} // foreach ... active tcp listeners
			} // if ... we havent found it yet...

			return isAvailable;
		} // PortIsAvailable()
		//-----------------------------------------------------------
		public static SSHFile[] ParseLS( string strLS, bool isFULLTIME)
		{
			var ret = new List<SSHFile>();

			// Blank lines vanish because of RemoveEmptyEntries, and the "total" summary line has
			// too few columns to pass the check below.
			var lines = strLS.Split(new char[]{'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);

			foreach(var l in lines)
			{
				// Splitting on runs of spaces means only the first word of a file name that
				// contains spaces reaches cols[8].
				var cols = l.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

				if(cols.Length >= 9)
				{
					var newFile = new SSHFile();
					newFile.Mode = cols[0];
					newFile.HardLinkCount = cols[1];
					newFile.Owner = cols[2];
					newFile.Group = cols[3];
					// A size that does not parse, or does not fit in a uint, leaves Size at 0.
					uint.TryParse( cols[4], out newFile.Size );

					//cols[5]...yyyy-mm-dd
					//cols[6]...hh:mm:ss.nsec
					//cols[7]...+0000 (for UTC)
					string fileDateString = "";
					string strDTCompress = "yyyy-MM-dd HH:mm:ss";
					if(isFULLTIME == true )
					{
						// strip off fractional seconds...
						string dateSlot = cols[5];
						// "21:31:07.123456789" becomes "21:31:07". The offset in cols[7] is not
						// used; the command sets TZ to UTC so the time is already in UTC.
						string timeSlot = cols[6].Split( new char[] { '.' } )[0];
						string utcSlot = cols[7];

						fileDateString = dateSlot + " " + timeSlot;
					} else
					{
						//MMM dd 
						//Feb 03 21:31

						string monthSlot = cols[5];
						int monthIDX = 0;
						string daySlot = cols[6];
						string timeSlot2 = cols[7];

						// An unrecognised month leaves monthIDX at 0, which yields month "00" and
						// a failed parse below.
						switch (monthSlot.ToUpper())
						{
							case "JAN": monthIDX = 1; break;
							case "FEB": monthIDX = 2; break;
							case "MAR": monthIDX = 3; break;
							case "APR": monthIDX = 4; break;
							case "MAY": monthIDX = 5; break;
							case "JUN": monthIDX = 6; break;
							case "JUL": monthIDX = 7; break;
							case "AUG": monthIDX = 8; break;
							case "SEP": monthIDX = 9; break;
							case "OCT": monthIDX = 10; break;
							case "NOV": monthIDX = 11; break;
							case "DEC": monthIDX = 12; break;
						}


						// The short ls format has no year, so the current UTC year is assumed.
						// "Feb 3 21:31" becomes "<year>-02-03 21:31:00". When ls shows a year
						// instead of a time, the string ends in "2019:00" and does not parse.
						fileDateString = DateTime.UtcNow.Year.ToString() + "-";
						fileDateString += monthIDX.ToString().PadLeft(2, '0') + "-";
						fileDateString += daySlot.PadLeft(2, '0') + " ";
						fileDateString += timeSlot2 + ":00";

					} // if ... full time string... 

					// yyyy-mm-dd hh:mm:ss;

					DateTime.TryParseExact( fileDateString, strDTCompress, null, System.Globalization.DateTimeStyles.AssumeUniversal, out newFile.Modified );

					newFile.Name = cols[8];

					if(newFile.Name == ".")
					{
						newFile.IsThisDirectory = true;
					} else if(newFile.Name == "..")
					{
						newFile.IsParentDirectory = true;
					}

					// if the mode starts with a "d", then this is a sub-folder.
					if( newFile.Mode.StartsWith("d",StringComparison.InvariantCultureIgnoreCase) == true)
					{
						newFile.IsDirectory = true;
					}

					ret.Add( newFile );

				} // if ... we have some columns, this is a real file...

			} // foreach ... line

			return ret.ToArray();
		} // ParseLS()
		//-------------------------------------------------------------
		private DateTime __GetServerDateTime ()
		{
			DateTime ret = DateTime.MinValue;
			if (SSH_isConnected == true)
			{
				// The -u flag makes the server print UTC, so the parse does not depend on the
				// server's zone. DateTime.MinValue comes back when disconnected, on stderr output,
				// or on a parse failure.
				string strCommand = "date -Iseconds -u";
				var cmd = this.mySSH.RunCommand( strCommand );
				if (String.IsNullOrEmpty( cmd.Error ) == true)
				{
					DateTime.TryParse( cmd.Result, out ret );
				}
			} // if ... we have a connection...
			return ret;
		} // __GetServerDateTime()
		//-------------------------------------------------------------
		public SSHListDirectoryResult SSH_ListContents ()
		{
			SSHListDirectoryResult ret = new SSHListDirectoryResult();
			// The path is relative to the login directory of the SSH user.
			string strCommandFULLTIME = "TZ=\"UTC\" ls -la --full-time ./connected";
			string strCommandNORMAL = "ls -la ./connected";

			if (SSH_isConnected == true)
			{
				try
				{
					ret.Command = this.mySSH.RunCommand( strCommandFULLTIME );
					
					// if the device didnt like full-time...
					if( String.IsNullOrEmpty( ret.Command.Error) == false)
					{
						ret.Command = this.mySSH.RunCommand( strCommandNORMAL );		// ...lets just try simple, it'll work, just less formally.
						ret.Files = ParseLS( ret.Command.Result,false);
					} else
					{ 
						ret.Files = ParseLS( ret.Command.Result, true);
					} // if ... something is wrong!

				} catch ( Exception ee)
				{
					// On an exception, whatever was filled in before it is returned; Files stays
					// an empty array if parsing never ran.
					TryFire( "SSH_ListContents()", ee, isSpecificallyGenerated: true );
				}

			} // if ... we have a connection...
			return ret;
		} // SSH_ListContents()
		//-------------------------------------------------------------
		public bool AddPortForward (uint portOnThisPC, uint portOnRemoteDevice)
		{
			bool ret = false;
			try
			{
				// Both ends are loopback: the local bound port on this PC, and the remote port as
				// seen from the SSH server itself.
				var myfp = new ForwardedPortLocal( "127.0.0.1", portOnThisPC, "127.0.0.1",portOnRemoteDevice );

				// make sure we havent already annoyed this port...
				bool alreadymadeTHIS = false;
				// Without a client mySSH is null, and the NullReferenceException is caught below
				// and reported through TryFire.
				foreach( var fp in this.mySSH.ForwardedPorts)
				{
					var prfp = fp as ForwardedPortLocal;
					if (prfp != null)
					{
						bool isSamePortOnThisPC =
							prfp.BoundPort == portOnThisPC;

						bool isSamePortOnRemote =
							prfp.Port == portOnRemoteDevice;

						// example results:
						// start Process with param =>
						// 50213 was (RemoteDevice) => 127.0.0.1 50213 was (Local) => 127.0.0.1 80

						alreadymadeTHIS = isSamePortOnThisPC && isSamePortOnRemote;
						if (alreadymadeTHIS == true)
						{
							break;
						}
					} // if ... its a port forwarding entry ...
				} // foreach ... port forwards

				if(alreadymadeTHIS == false)
				{
					this.mySSH.AddForwardedPort( myfp );
					// The result is true only when a new forward was added and Start returned; an
					// existing identical forward gives false without error.
					myfp.Start();
					ret = true;
				} // if ... we havent annoyed this port before

			} catch( Exception ee )
			{
				TryFire( "AddPortForward()", ee, isSpecificallyGenerated: true );
			} // catch

			return ret;
		} // AddPortForward()
		//-------------------------------------------------------------
		public bool RemovePortForward (uint portOnThisPC)
		{
			bool ret = true;
			try
			{
				ForwardedPortLocal FFPL = null;
				
				// find the locall forwarded port for THIS port on this PC
				foreach( var fp in this.mySSH.ForwardedPorts )
				{
					var prfp = fp as ForwardedPortLocal;
					if(prfp != null )
					{
						// Matching is by the local bound port alone, and the first match is the
						// one removed.
						bool isSamePortOnThisPC =
							prfp.BoundPort == portOnThisPC;

						// example results:
						// start Process with param =>
						// 50213 was (RemoteDevice) => 127.0.0.1 50213 was (Local) => 127.0.0.1 80

						bool alreadymadeTHIS = isSamePortOnThisPC && true;
						if(alreadymadeTHIS == true)
						{
							FFPL = prfp;
							break;
						}
					} // if ... its a local forwarded port
				} // foreach ... port forwards

				if(FFPL != null )
				{
					this.mySSH.RemoveForwardedPort( FFPL );
					ret = true;
				} // if ... we found it..
				
			} catch ( Exception ee)
			{
				TryFire( "RemovePortForward()", ee, isSpecificallyGenerated: true );
			} // catch

			return ret;
		} // RemovePortForward()
		//-------------------------------------------------------------
		private void Cleanup_SSH ()
		{
			if (mySSH != null)
			{
				// Started forwards are stopped before Disconnect so their local listeners are
				// released.
				foreach (var fp in mySSH.ForwardedPorts)
				{
					if(fp.IsStarted == true)
					{
						fp.Stop();
					}
				}
				
				mySSH.Disconnect();

				// if we are destroying this connection we need to dispose of external auth
				// secrets/passwords/key-files.
				if(TryDestroyCI == true)
				{
					if(mySSH.ConnectionInfo != null )
					{
						var authList = mySSH.ConnectionInfo.AuthenticationMethods;
						for(int idx = 0; idx < authList.Count;idx++)
						{
							var paas = authList[idx] as PasswordAuthenticationMethod;
							if(paas != null)
							{
								paas.Dispose();
							}

							var pkas = authList[idx] as PrivateKeyAuthenticationMethod;
							if(pkas != null)
							{
								pkas.Dispose();
							}

						} // for ... auth methods
					} // if ... connection info was valid...
				} // if ... destroy connection
				
				mySSH.Dispose();
				// Nulling the field is what lets MakeConnection build a fresh client later.
				mySSH = null;
			} // if ... actually have a connection...
			
		} // Cleanup_SSH()
		//-------------------------------------------------------------
		public event EventHandler<SSHErrorEventArgs> ErrorOccurred;
		//-------------------------------------------------------------
		public bool SSH_isConnected
		{
			get
			{
				if (mySSH == null)
				{
					return false;
				}

				// Reports the library's own connection state, so a dropped link shows as false
				// even though mySSH is still set.
				return mySSH.IsConnected;
			}
		} // SSH_isConnected
		//-------------------------------------------------------------
		public static string strRxFingerPrint_rsa = "50BF163E7480618B959E1120F813B545";
		public static string strRxFingerPrint_ed25519 = "5C7FF18DEA22E19EE38F52EEB217685B";
		//-------------------------------------------------------------
		private SshClient mySSH;
		private bool TryDestroyCI;

		private string strHostname = "";
		private int    sshPort = 22;
		private string strUsername = "";
		private string strPassword = "";
		private string strKeyFilename = "";
		//-------------------------------------------------------------
	} // class SSHConnection
	//-------------------------------------------------------------

	//-------------------------------------------------------------
	public class SSHListDirectoryResult
	{
		public SshCommand Command;
		/// <summary>
		/// Starts as an empty array so callers can loop over Files without a null check; Command
		/// stays null when no command ran.
		/// </summary>
		public SSHFile[] Files = new SSHFile[0];
	} // class SSHListDirectoryResult
	//-------------------------------------------------------------

	//-------------------------------------------------------------
	public class SSHFile
	{
		public override string ToString ()
		{
			string ret = "";
			// Fields are tab-separated with Group before Owner; HardLinkCount is not included.
			ret += this.Mode + " \t ";
			ret += this.Group + " \t ";
			ret += this.Owner + " \t ";
			ret += this.Size.ToString() + " \t ";
			ret += this.Modified.ToString( "yyyyMMdd HH:mm:ss" ) + " \t ";
			ret += this.Name;
			
			return ret;
		}

		public string Mode = "";
		public string HardLinkCount = "";
		public string Group = "";
		public string Owner = "";
		public uint Size;
		public DateTime Modified = DateTime.MinValue;
		public string Name = "";
		public bool IsDirectory;
		public bool IsParentDirectory;
		public bool IsThisDirectory;
	} // class SSHFile
	//-------------------------------------------------------------

	//-------------------------------------------------------------
	public class UnitEntryUI
	{
		public string DisplayName = "";
		public DateTime FileTime = DateTime.MinValue;
		public TimeSpan TimeDifference
		{
			get
			{
				// Uses local time, which matches the local-time Modified values ParseLS produces.
				// With FileTime left at DateTime.MinValue the span covers nearly the whole
				// calendar range.
				TimeSpan ts = DateTime.Now - FileTime;
				return ts;
			}
		}
		public string TimeAgo
		{
			get
			{
				TimeSpan ts = TimeDifference;
				string ret = "";

				return ret;
			}
		} // TimeAgo
		public object Tag;
		public override string ToString ()
		{
			string ret = string.Format( "{0}   [ {1} ]", DisplayName, TimeAgo );
			// A trailing asterisk marks entries built from a forward in the 20000 to 30000 remote
			// range.
			if(ForwardActive6606 == true)
			{
				ret += " * ";
			}

			return ret;
		}


		public SSHFile _File = null;
		public ForwardedPortLocal _FPL = null;

		public bool ForwardActive6606 = false;
		public uint LocalPort6606 = 0;
		public uint RemotePort6606 = 0;

		public void SetFrom (ForwardedPortLocal fpl)
		{
			if (fpl != null)
			{
				this._FPL = fpl;

				// Remote ports 20000 to 30000 inclusive are named from their offset: port 20123
				// gives "EPA00123". Any other port gives a name such as "Manual Forward: 8080" and
				// is not marked active.
				if (fpl.Port >= 20000 && fpl.Port <= 30000)
				{
					uint hackSerial = fpl.Port - 20000;
					DisplayName = "EPA" + hackSerial.ToString().PadLeft( 5, '0' );
					LocalPort6606 = fpl.BoundPort;
					RemotePort6606 = fpl.Port;

					ForwardActive6606 = true;
				} else
				{
					// not an EPA, so lets just go with it.
					DisplayName = "Manual Forward: " + fpl.Port.ToString();
					LocalPort6606 = fpl.BoundPort;
					RemotePort6606 = fpl.Port;
				}
			} // if ... not null
		} // SetFrom()

		public void SetFrom (SSHFile file)
		{
			if (file != null)
			{
				DisplayName = file.Name;
				FileTime = file.Modified;
				this._File = file;

				// Upper-casing first makes the prefix test case-insensitive, so "epa123" is
				// accepted too.
				string strDN = DisplayName.ToUpper();
				if(strDN.StartsWith("EPA")==true)
				{
					strDN = strDN.Substring( 3 );
					uint serialNumber = 0;
					if(uint.TryParse( strDN,out serialNumber) == true)
					{
						// "EPA00123" parses to 123, giving local port 30123 and remote port 20123,
						// the pair Equals(ForwardedPortLocal) then compares against a forward. A
						// suffix that is not a number leaves both ports at 0.
						LocalPort6606 = serialNumber + 30000;
						RemotePort6606 = serialNumber + 20000;
					}
				} // if ... we found an EPA name...
				
			} // if ... not null
		} // SetFrom()

		#region Equals/Hashing		
		public override int GetHashCode ()
		{
			// Returns the default reference-based hash and ignores the fields that Equals
			// compares.
			return base.GetHashCode();
		}
		public override bool Equals (object obj)
		{
			// We're using a 'custom' function because we actually want to compare by the unit serial/name and not the 
			// underlying object instances
			//
			bool ret = false;
			var uie = obj as UnitEntryUI;
			var fp = obj as ForwardedPortLocal;
			var file = obj as SSHFile;

			// Dispatches on the runtime type of obj, so one entry can be compared with another
			// entry, a forward or a file; any other type, or null, gives false.
			if(uie != null)
			{
				ret = Equals( uie );
			} else if(fp != null)
			{
				ret = Equals( fp );
			} else if(file != null)
			{
				ret = Equals( file );
			}
			
			return ret;
		}
		
		public bool Equals (UnitEntryUI o)
		{
			bool ret = false;

			if(o != null)
			{
				// The comparison is ordinal and case-sensitive, so "EPA00123" and "epa00123" are
				// different entries.
				bool namesMatch = this.DisplayName == o.DisplayName;
				bool timesMatch = true;				// not verifying that it has to be newer.
				
				ret = namesMatch && timesMatch;
			}

			return ret;
		}

		public bool Equals (ForwardedPortLocal o)
		{
			bool ret = false;

			if (o != null)
			{
				bool isSamePortOnThisPC =
					this.LocalPort6606 == o.BoundPort;

				bool isSamePortOnRemote =
					this.RemotePort6606 == o.Port;

				// Both ports must match; an entry whose ports were never set has 0 for both and
				// matches no real forward.
				ret = isSamePortOnThisPC && isSamePortOnRemote;
			}

			return ret;
		}

		public bool Equals (SSHFile o)
		{
			bool ret = false;

			if (o != null)
			{
				// Compares this entry's DisplayName with the file's Name, so an entry built from a
				// forward, such as "EPA00123", matches a file with exactly that name.
				bool namesMatch = this.DisplayName == o.Name;
				bool timesMatch = true;				// not verifying that it has to be newer.
				
				ret = namesMatch && timesMatch;
			}

			return ret;
		}

		#endregion
	}
	//-------------------------------------------------------------

	//-------------------------------------------------------------
	public class PortForwardUI
	{
		#region Equals/Hashing
		public override int GetHashCode ()
		{
			return base.GetHashCode();
		}
		public override bool Equals (object obj)
		{
			// We're using a 'custom' function because we actually want to compare by the unit serial/name and not the 
			// underlying object instances
			//
			return Equals( obj as PortForwardUI );
		}

		public bool Equals (PortForwardUI o)
		{
			bool ret = false;

			if(o != null)
			{
				bool isSamePortOnThisPC =
					this.LocalPort == o.LocalPort;

				bool isSamePortOnRemote =
					this.RemotePort == o.RemotePort;

				// Two entries are equal when both ports match, whatever their display names.
				ret = isSamePortOnThisPC && isSamePortOnRemote;
			}

			return ret;
		}

		#endregion
		//-------------------------------------------------------------
		public PortForwardUI () { }
		//-------------------------------------------------------------
		public PortForwardUI(ForwardedPortLocal fpl)
		{
			if (fpl != null)
			{
				// No range check is made here, so the name assumes a remote port of 20000 or
				// above: port 20042 gives "EPA00042".
				uint hackSerial = fpl.Port - 20000;
				DisplayName = "EPA" + hackSerial.ToString().PadLeft( 5, '0' );
				LocalPort = fpl.BoundPort;
				RemotePort = fpl.Port;
			}
		} // PortForwardUI()
		//-------------------------------------------------------------
		public override string ToString ()
		{
			string ret = string.Format( "{0}", DisplayName );
			return ret;
		}
		//-------------------------------------------------------------
		public string DisplayName = "";
		//-------------------------------------------------------------
		public uint LocalPort;
		public uint RemotePort;

		public object Tag;
		//-------------------------------------------------------------
	}
	//-------------------------------------------------------------

} // namespace
