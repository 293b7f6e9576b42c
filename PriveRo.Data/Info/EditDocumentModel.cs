/*
 * Pairs a KND form code with an untyped document model object for editing.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace PriveRo.Data.Info
{
    public class EditDocumentModel
    {
        public string Knd { get; set; }
        public object Model { get; set; }

        public EditDocumentModel()
        {

        }

        public EditDocumentModel(string knd, Object model)
        {
            Knd = knd;
            Model = model;
        }
    }
}
