-- Schema of the TestModel store (PostgreSQL): the tables that TestModel.ssdl names.
CREATE TABLE "Roles" (
    "Id" serial PRIMARY KEY,
    "Name" text NOT NULL
);

-- The Identity hierarchy in one table; "Kind" tells Identity, User and Administrator apart.
CREATE TABLE "Identities" (
    "Id" serial PRIMARY KEY,
    "Kind" text NOT NULL,
    "Roles" text NOT NULL,
    "UserName" text,
    "Type" integer
);

CREATE TABLE "Articles" (
    "Id" serial PRIMARY KEY,
    "Title" text NOT NULL,
    "Content" text NOT NULL,
    "UserId" integer CONSTRAINT "FK__Articles__UserId__1332DBDC" REFERENCES "Identities" ("Id")
);

INSERT INTO "Roles" ("Name") VALUES ('Administrators'), ('Users');
