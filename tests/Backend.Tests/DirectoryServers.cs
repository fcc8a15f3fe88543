/*
 * Starts a throwaway LDAP server and a PostgreSQL cluster, each loaded with two people, and tears
 * them down when disposed. The constructor creates a private temp folder, writes the slapd config
 * and LDIF, and bulk-loads them with slapadd. It then launches slapd and waits for its port,
 * initialises and starts a cluster as the postgres user, and fills a people table through psql.
 * Dispose stops PostgreSQL, kills slapd and deletes the folder; a constructor failure runs it too
 * before rethrowing. The ports and connection strings are static so tests can reach the servers.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using TWS_Context;

namespace Backend.Tests
{
    /// <summary>
    /// The directory servers the sync tests read, started on the ports of the settings (TestLdapPort,
    /// TestPostgresPort) in a folder of their own: a slapd with its own config (run as root), and a PostgreSQL
    /// cluster (run as the postgres user, since PostgreSQL refuses root) read through ODBC. Each holds two people.
    /// </summary>
    public class DirectoryServers : IDisposable
    {
        public const string Suffix = "dc=tws,dc=test", Admin = "cn=admin," + Suffix, Password = "secret";
        /// <summary>
        /// Both ports are read from the settings on each access; int.Parse throws if a setting is
        /// missing or not a number.
        /// </summary>
        public static int LdapPort => int.Parse(CContext.Settings["TestLdapPort"]);
        public static int PostgresPort => int.Parse(CContext.Settings["TestPostgresPort"]);
        public static string OdbcConnection => "Driver={PostgreSQL Unicode};Server=127.0.0.1;Port=" + PostgresPort + ";Database=postgres";

        /// <summary>
        /// A new folder per instance, so runs never share data files.
        /// </summary>
        readonly string m_folder = Path.Combine(Path.GetTempPath(), "tws-directories-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Picks the highest numbered install under /usr/lib/postgresql; int.Parse throws on any
        /// folder name that is not a number.
        /// </summary>
        readonly string m_pgCtl = Directory.GetDirectories("/usr/lib/postgresql").OrderBy(d => int.Parse(Path.GetFileName(d))).Last() + "/bin/pg_ctl";
        Process m_slapd;

        /// <summary>
        /// If Start fails part way, Dispose stops whatever is already running before the exception
        /// goes on.
        /// </summary>
        public DirectoryServers()
        {
            try { Start(); }
            catch { Dispose(); throw; }
        }

        void Start()
        {
            string ldap = Path.Combine(m_folder, "ldap"), pg = Path.Combine(m_folder, "pg");
            Directory.CreateDirectory(ldap);
            Directory.CreateDirectory(pg);
            // A minimal slapd config with the mdb backend, the test suffix, the root DN and
            // password, and its data kept in the ldap folder.
            File.WriteAllText(Path.Combine(ldap, "slapd.conf"), string.Join("\n", "include /etc/ldap/schema/core.schema", "include /etc/ldap/schema/cosine.schema",
                "include /etc/ldap/schema/inetorgperson.schema", "modulepath /usr/lib/ldap", "moduleload back_mdb", "database mdb",
                "suffix \"" + Suffix + "\"", "rootdn \"" + Admin + "\"", "rootpw " + Password, "directory " + ldap, ""));
            // The LDIF holds the base entry, an ou=people branch, and two inetOrgPerson entries
            // under it.
            File.WriteAllText(Path.Combine(ldap, "people.ldif"), "dn: " + Suffix + "\nobjectClass: dcObject\nobjectClass: organization\no: tws\ndc: tws\n\n"
                + "dn: ou=people," + Suffix + "\nobjectClass: organizationalUnit\nou: people\n" + LdapPerson("jdoe", "John", "Doe") + LdapPerson("asmith", "Ann", "Smith"));
            // slapadd loads the entries offline, before slapd opens the database.
            ServiceFixture.Run("slapadd", "-f " + ldap + "/slapd.conf -l " + ldap + "/people.ldif");
            // -d 0 keeps slapd in the foreground so this Process is the server itself; it listens
            // only on loopback at LdapPort.
            m_slapd = Process.Start(new ProcessStartInfo("slapd", "-d 0 -f " + ldap + "/slapd.conf -h ldap://127.0.0.1:" + LdapPort + "/") { UseShellExecute = false });
            WaitForPort(LdapPort);

            // initdb reads the superuser password from this file.
            File.WriteAllText(Path.Combine(m_folder, "pw"), Password);
            // The postgres user must own the data folder before initdb runs as that user.
            ServiceFixture.Run("chown", "postgres " + pg);
            // Creates the cluster with superuser tws: local socket logins are trusted, and TCP
            // logins need the password via scram-sha-256.
            ServiceFixture.Run("runuser", "-u postgres -- " + Path.GetDirectoryName(m_pgCtl) + "/initdb -D " + pg + " -U tws --pwfile=" + m_folder + "/pw --auth-local=trust --auth-host=scram-sha-256");
            // Puts the server's socket in the pg folder on PostgresPort, listening only on
            // loopback; -w makes pg_ctl wait until the server is up.
            PgCtl("-l " + pg + "/log -o \"-p " + PostgresPort + " -k " + pg + " -c listen_addresses=127.0.0.1\" -w start");
            // psql connects over the socket folder, so trust applies and no password is asked. The
            // first row carries the Jpeg() bytes passed as base64, and the second has no photo.
            ServiceFixture.Run("psql", "-q -h " + pg + " -p " + PostgresPort + " -U tws -d postgres -c \"CREATE TABLE people (id text, firstname text, lastname text, phone text, photo bytea); "
                + "INSERT INTO people VALUES ('1', 'Paul', 'Martin', '0144556677', decode('" + Convert.ToBase64String(Jpeg()) + "', 'base64')), ('2', 'Lea', 'Bernard', '0144556688', NULL)\"");
        }

        static string LdapPerson(string uid, string first, string last)
        {
            // The phone ends with the length of the last name: "0123456" + 3 for Doe, + 5 for
            // Smith.
            return "\ndn: uid=" + uid + ",ou=people," + Suffix + "\nobjectClass: inetOrgPerson\nuid: " + uid + "\ncn: " + first + " " + last
                + "\ngivenName: " + first + "\nsn: " + last + "\nmail: " + uid + "@example.org\ntelephoneNumber: 0123456" + last.Length + "\n";
        }

        public static byte[] Jpeg()
        {
            // Encodes a 2x2 bitmap as JPEG through System.Drawing, giving real image bytes for the
            // photo column.
            using (var bitmap = new Bitmap(2, 2))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
                return stream.ToArray();
            }
        }

        void PgCtl(string arguments)
        {
            // Every pg_ctl call runs as the postgres user on this instance's data folder.
            ServiceFixture.Run("runuser", "-u postgres -- " + m_pgCtl + " -D " + Path.Combine(m_folder, "pg") + " " + arguments);
        }

        static void WaitForPort(int port)
        {
            // Up to 100 tries 100 ms apart, about 10 seconds. The sleep sits in the loop step, so
            // it runs only after a failed try.
            for (int i = 0; i < 100; i++, Thread.Sleep(100))
            {
                // A successful connect means the server listens; the client is closed at once.
                try { using (new TcpClient("127.0.0.1", port)) return; }
                catch (SocketException) { }
            }
            throw new InvalidOperationException("nothing listens on " + port);
        }

        public void Dispose()
        {
            // An InvalidOperationException here is ignored so that the slapd and folder clean-up
            // still run.
            try { PgCtl("-m immediate stop"); }
            catch (InvalidOperationException) { }
            // m_slapd is null when Start failed before launching slapd.
            if (m_slapd != null && !m_slapd.HasExited)
            {
                m_slapd.Kill();
                m_slapd.WaitForExit(); // the next test class starts its own on the same port
            }
            Directory.Delete(m_folder, true);
        }
    }
}
