/*
 * Reads a text file line by line, with other processes still allowed to read and write it. open_b
 * may be called only while nothing is open. close_v releases the file and allows a new open.
 */
using System;
using System.IO;
using System.IO.Compression;

public class ii_read_l
{
    private ii_z_l z_n = null;
    private System.IO.FileStream FileStream_n = null;
    private System.IO.StreamReader StreamReader_n = null;
    public String file_s = "", data_s = "";
    public ii_read_l(ii_z_l z_ni)
    {
        z_n = z_ni;
    }
    /// <summary>
    /// Returns 0 with the line in data_s, 1 at end of file with data_s "", or 5 when nothing is
    /// open or on error. An error also closes the file. Lines holding only character 26 are
    /// skipped.
    /// </summary>
    public int read()
    {
        if (null == FileStream_n)
        {
            z_n.err_s = "not open read";
            return(5);
        }
        try
        {
            while (true)
            {
                data_s = StreamReader_n.ReadLine();
                if (null == data_s)
                {
                    data_s = "";
                    return(1);
                }

                // Newline char "^Z" remove.
                if (1 == z_n.length(data_s) && 26 == z_n.get_c(data_s, 0)) {}
                else break;
            }
        }
        catch (System.Exception e)
        {
            z_n.err_s = z_n.message_s(e);
            this.close_v();
            return(5);
        }
        return(0);
    }
    public Boolean open_b(String file_si, String encoding_si)
    {
        if (null != FileStream_n)
        {
            z_n.err_s = "already open read";
            return false;
        }
        file_s = file_si;

        try
        {
            // "/" is looked up as the empty name. A null encoding means the name was not
            // recognised.
            System.Text.Encoding Encoding_n = z_n.Encoding_n(z_n.equal_b(encoding_si, "/") ? "" : encoding_si);
            if (null == Encoding_n)
            {
                z_n.err_s = "Bad Encoding(" + encoding_si + ")";
                return false;
            }
            FileStream_n = System.IO.File.Open(file_s, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
            // The plain StreamReader, which defaults to UTF-8 with byte-order-mark detection, is
            // used for "" or for "/" when os_c is not 'W'. Every other case uses the resolved
            // encoding.
            if (z_n.equal_b(encoding_si, "") || (z_n.equal_b(encoding_si, "/") && 'W' != z_n.os_c))
                StreamReader_n = new System.IO.StreamReader(FileStream_n);
            else
                StreamReader_n = new System.IO.StreamReader(FileStream_n, Encoding_n);
        }
        catch (System.Exception e)
        {
            z_n.err_s = z_n.message_s(e);
            this.close_v();
            return(false);
        }
        return(true);
    }
    /// <summary>
    /// Close errors are ignored, and both fields are nulled so that open_b can run again.
    /// </summary>
    public void close_v()
    {
        try { if (null != StreamReader_n) StreamReader_n.Close(); }
        catch (System.Exception) { }
        try { if (null != FileStream_n) FileStream_n.Close(); }
        catch (System.Exception) { }
        StreamReader_n = null;
        FileStream_n = null;
    }
}
